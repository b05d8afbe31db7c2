/*
 * Query for an org group's composition built from a list of components. Components has no default
 * and may be null.
 */
using Demands.Application.View.DTO.OrgGroups;
using Demands.Core.Model.Organization.OrgGroups;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Queries.OrgGroups;

public class GetOrgGroupCompositionQueryViewDTO : QueryViewDTO
{
    public List<OrgGroupComponentViewDTO> Components { get; set; }
}
