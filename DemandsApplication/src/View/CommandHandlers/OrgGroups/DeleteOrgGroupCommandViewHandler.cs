/*
 * Deletes an organization group for users with the Admin role, and decides whether a delete draft
 * is offered for a given group. ExecuteAsync looks up the group by id, throws NotFoundException
 * when it is absent, and otherwise deletes it. GetDraft filters out deleted groups and groups of
 * type Секция, then defers to the base class drafts.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.OrgGroups;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Demands.Application.View.CommandHandlers.OrgGroups
{
    public class DeleteOrgGroupCommandViewHandler : CommandHandler<DeleteOrgGroupCommandViewDTO>
    {
        private readonly IOrgGroupService _orgGroupService;
        private readonly IUserService _userService;

        public DeleteOrgGroupCommandViewHandler(IOrgGroupService orgGroupService, IUserService userService)
        {
            _orgGroupService = orgGroupService;
            _userService = userService;
        }

        public override bool CanExecute(Profile profile)
        {
            // The decision depends only on the current user's roles; the profile argument is not
            // used.
            return _userService.Roles.Contains("Admin");
        }

        public override async Task<object?> ExecuteAsync(DeleteOrgGroupCommandViewDTO request, CancellationToken ct)
        {
            OrgGroup orgGroup = _orgGroupService.Get(request.Id) ?? throw new NotFoundException("Группа не найдена");
            await _orgGroupService.Delete(orgGroup);
            return null;
        }

        public DeleteOrgGroupCommandViewDTO? GetDraft(Profile profile, OrgGroup orgGroup)
        {
            // Deleted groups never get a delete draft, whatever the user's role.
            if (orgGroup.IsDeleted)
            {
                return null;
            }
            // Groups of type Секция are likewise excluded, so only НеСекция groups reach the base
            // draft lookup.
            if (orgGroup.Type == OrgGroupType.Секция)
            {
                return null;
            }
            DeleteOrgGroupCommandViewDTO? draft = base.GetDrafts(profile).SingleWhenOnly();
            return draft;
        }
    }
}
