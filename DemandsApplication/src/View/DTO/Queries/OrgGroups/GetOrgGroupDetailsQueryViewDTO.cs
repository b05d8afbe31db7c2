/*
 * Query for one org group's details by its Id.
 */
using System;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Application.View.DTO.Queries.OrgGroups;

public class GetOrgGroupDetailsQueryViewDTO : QueryViewDTO
{
    public Guid Id { get; set; }
}
