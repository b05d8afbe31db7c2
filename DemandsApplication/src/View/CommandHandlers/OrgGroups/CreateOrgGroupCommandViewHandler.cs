/*
 * Creates an organization group from a request, and CanExecute allows this only for users with the
 * "Admin" role. ExecuteAsync validates the nested group DTO, maps it into a new OrgGroup and
 * passes it to the service. It returns null instead of a view DTO.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.OrgGroups;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Services;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Demands.Application.View.CommandHandlers.OrgGroups
{
    public class CreateOrgGroupCommandViewHandler : BaseUpsertOrgGroupCommandViewHandler<CreateOrgGroupCommandViewDTO>
    {
        private readonly IOrgGroupService _orgGroupService;
        private readonly IUserService _userService;

        public CreateOrgGroupCommandViewHandler(IOrgGroupService orgGroupService, IUserService userService)
        {
            _orgGroupService = orgGroupService;
            _userService = userService;
        }

        /// <summary>
        /// The profile argument is ignored, and the answer depends only on the current user's
        /// roles.
        /// </summary>
        public override bool CanExecute(Profile profile)
        {
            return _userService.Roles.Contains("Admin");
        }

        public override async Task<object?> ExecuteAsync(CreateOrgGroupCommandViewDTO request, CancellationToken ct)
        {
            Validate(request.OrgGroup);

            // Title is marked non-null on the basis of the Validate call above. IsMain set to true
            // maps to Секция, and false maps to НеСекция.
            OrgGroup orgGroup = new()
            {
                Title = request.OrgGroup.Title!,
                ShortName = request.OrgGroup.ShortName,
                Type = request.OrgGroup.IsMain ? OrgGroupType.Секция : OrgGroupType.НеСекция,
                Components = request.OrgGroup.Components.Select(x => x.FromViewDTO()).ToList()
            };
            await _orgGroupService.Create(orgGroup);

            return null;
        }
    }
}
