/*
 * Query for the roles of one org unit by OrgUnitId.
 */
using System;

namespace Demands.Application.View.DTO.Queries.Roles;

public class GetOrgUnitRolesQueryViewDTO : QueryViewDTO
{
    public Guid OrgUnitId { get; set; }
}
