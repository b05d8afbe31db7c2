/*
 * Returns the role configuration of one org unit for the caller's chosen profile. It checks that
 * the profile belongs to the current user, makes it the operation profile, loads the org unit and
 * asks RolesConfigurationService whether that profile may edit roles there. Only the relation
 * types the service reports as editable appear. Each non-coordinator type becomes a list of the
 * employees holding that relation in the unit, and the coordinator type, when editable, is filled
 * separately into CoordinatorRelation.
 */
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Roles;
using Demands.Application.View.DTO.RolesConfiguration;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.QueryHandlers.Roles
{
    public partial class GetOrgUnitRolesQueryViewHandler : QueryHandler<GetOrgUnitRolesQueryViewDTO>
    {
        private readonly IUserService _userService;
        private readonly IOrgUnitService _orgUnitService;
        private readonly IOrgRelationService _orgRelationService;
        private readonly RolesConfigurationService _rolesConfigurationService;

        protected override object Execute(GetOrgUnitRolesQueryViewDTO request)
        {
            // SingleOrDefault returns null when the profile id is not among the user's profiles,
            // and throws if the id occurs more than once.
            var profile = _userService.User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == request.ProfileId);
            if (profile == null)
            {
                throw new LackPermissionException();
            }

            // This runs only after the membership check, so the operation profile is never
            // switched to a profile the user does not hold.
            _userService.User.SetOperationProfile(request.ProfileId);
            var orgUnit = _orgUnitService.Get(request.OrgUnitId);
            if (orgUnit == null)
            {
                // A missing org unit is reported as InvalidOperationException, which is distinct
                // from the permission failures.
                throw new System.InvalidOperationException();
            }

            if (!_rolesConfigurationService.CanEditRolesInOrgUnit(profile, orgUnit))
            {
                throw new LackPermissionException();
            }

            var editableTypeIds = _rolesConfigurationService.GetEditableOrgRelationTypesIds(orgUnit, profile);
            var rolesConfigurationViewDTO= CreateRolesConfigurationViewDTO(request, editableTypeIds, orgUnit);
            if (editableTypeIds.Contains(OrgRelationType.CoordinatorEmployeeAndOrgUnitId))
            {
                rolesConfigurationViewDTO.CoordinatorRelation = GetCoordinatorRelation(orgUnit, rolesConfigurationViewDTO);
            }

            return rolesConfigurationViewDTO;
        }

        private RolesConfigurationViewDTO CreateRolesConfigurationViewDTO(GetOrgUnitRolesQueryViewDTO request, List<Guid> editableRelationTypesIds, OrgUnit orgUnit)
        {
            // For each editable type, the unit's relations are filtered by type id, so an employee
            // is listed under every editable type they hold.
            return new RolesConfigurationViewDTO
            {
                OrgUnitId = request.OrgUnitId,
                RelationLists = editableRelationTypesIds.Except(OrgRelationType.CoordinatorEmployeeAndOrgUnitId).Select(typeId => new OrgUnitRelationListViewDTO
                {
                    RelationType = _orgRelationService.GetType(typeId).ToViewDTO(),
                    Employees = _orgRelationService.GetEmployeeOrgUnitRelations(orgUnit)
                        .Where(r => r.Type.Id == typeId)
                        .Select(typeId => typeId.Employee.ToViewDTO()).ToList()
                }).ToList()
            };
        }


        public GetOrgUnitRolesQueryViewHandler(IUserService userService, IOrgUnitService orgUnitService, IOrgRelationService orgRelationService, RolesConfigurationService rolesConfigurationService)
        {
            _userService = userService;
            _orgUnitService = orgUnitService;
            _orgRelationService = orgRelationService;
            _rolesConfigurationService = rolesConfigurationService;
        }
    }
}
