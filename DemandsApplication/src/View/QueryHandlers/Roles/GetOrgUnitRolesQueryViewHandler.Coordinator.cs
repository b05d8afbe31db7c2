using Demands.Application.View.DTO;
using Demands.Application.View.DTO.RolesConfiguration;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.QueryHandlers.Roles
{
    public partial class GetOrgUnitRolesQueryViewHandler
    {
        /// <summary>
        /// The coordinator of the org unit with what the coordinator may do; without a coordinator
        /// the relation type is given alone, so the client can assign one.
        /// </summary>
        private CoordinatorOrgUnitRelationViewDTO GetCoordinatorRelation(OrgUnit orgUnit, RolesConfigurationViewDTO rolesConfiguration)
        {
            var relation = _orgRelationService.GetEmployeeOrgUnitRelations(orgUnit)
                .OfType<CoordinatorRelation>()
                .FirstOrDefault(x => x.Type?.Id == OrgRelationType.CoordinatorEmployeeAndOrgUnitId);

            return new CoordinatorOrgUnitRelationViewDTO
            {
                RelationType = _orgRelationService.GetType(OrgRelationType.CoordinatorEmployeeAndOrgUnitId).ToViewDTO(),
                Employee = relation?.Employee?.ToViewDTO(),
                AllowSignDemands = relation?.AllowSignDocument ?? false,
                AllowWorkWithOutgoingDemands = relation?.AllowWorkWithOutgoingDocument ?? false
            };
        }
    }
}
