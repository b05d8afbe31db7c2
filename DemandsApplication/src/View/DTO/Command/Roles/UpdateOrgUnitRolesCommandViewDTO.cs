/*
 * Command input for one org unit's roles: the unit id, its relation lists and a coordinator
 * relation. RelationLists stays null unless set.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.RolesConfiguration;

namespace Demands.Application.View.DTO.Command.Roles
{
    public class UpdateOrgUnitRolesCommandViewDTO : CommandViewDTO
    {
        public Guid OrgUnitId { get; set; }

        public List<OrgUnitRelationListViewDTO> RelationLists { get; set; }

        public CoordinatorOrgUnitRelationViewDTO CoordinatorRelation { get; set; }
    }
}
