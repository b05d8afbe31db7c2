/*
 * Edits an existing organization group from a view DTO, for editors of that group or users with
 * the Admin role. ExecuteAsync loads the stored group by the DTO's id and validates the DTO
 * through the base class plus an id check. It then checks permission, overwrites title, short
 * name, type and components on the stored group, and saves it through IOrgGroupService.Edit.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.OrgGroups;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Demands.Application.View.CommandHandlers.OrgGroups
{
    public class EditOrgGroupCommandViewHandler : BaseUpsertOrgGroupCommandViewHandler<EditOrgGroupCommandViewDTO>
    {
        private readonly IOrgGroupService _orgGroupService;
        private readonly IUserService _userService;
        private readonly IOrgRelationService _orgRelationService;

        public EditOrgGroupCommandViewHandler(IOrgGroupService orgGroupService, IUserService userService, 
            IOrgRelationService orgRelationService)
        {
            _orgGroupService = orgGroupService;
            _userService = userService;
            _orgRelationService = orgRelationService;
        }

        /// <summary>
        /// Adds a required id to the base checks, because an edit must target an existing group.
        /// </summary>
        protected override void Validate(OrgGroupViewDTO orgGroup)
        {
            base.Validate(orgGroup);
            if (!orgGroup.Id.HasValue)
            {
                throw new ValidationException("Id группы не может быть пустым");
            }
        }

        public override async Task<object?> ExecuteAsync(EditOrgGroupCommandViewDTO request, CancellationToken ct)
        {
            // The stored group is looked up first; an id with no matching group throws
            // NotFoundException.
            OrgGroup orgGroup = _orgGroupService.Get(request.OrgGroup!.Id!.Value) ?? throw new NotFoundException();
            Validate(request.OrgGroup!);
            // When the permission check fails, ValidationException is thrown before any field of
            // the group has been changed.
            if (!CanExecute(orgGroup))
            {
                throw new ValidationException();
            }
            orgGroup.Title = request.OrgGroup!.Title!;
            orgGroup.ShortName = request.OrgGroup!.ShortName!;
            // IsMain true sets the type to Секция, and false sets it to НеСекция.
            orgGroup.Type = request.OrgGroup.IsMain ? OrgGroupType.Секция : OrgGroupType.НеСекция;
            // The component list is replaced wholesale with one converted from the DTOs, not
            // merged with the existing components.
            orgGroup.Components = request.OrgGroup.Components.Select(x => x.FromViewDTO()).ToList();
            await _orgGroupService.Edit(orgGroup);

            return null;
        }

        /// <summary>
        /// Editor status is checked for the real employee of the current user's main profile, not
        /// for the profile in the request. The Admin role passes regardless of editor status.
        /// </summary>
        private bool CanExecute(OrgGroup orgGroup)
        {
            return _orgRelationService.IsOrgGroupEditor(_userService.User.AggregatedProfile.MainProfile.RealEmployee, orgGroup)
                || _userService.Roles.Contains("Admin");
        }
    }
}
