/*
 * Searches org group components of one component type by term, alongside the tokens already
 * selected. SelectedTokens starts empty.
 */
using Demands.Application.View.DTO.OrgGroups;
using Demands.Core.Model.Organization.OrgGroups;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Queries.OrgGroups;

public class SearchOrgGroupComponentsQueryViewDTO : QueryViewDTO
{
    public string Term { get; set; }

    public OrgGroupComponentType Type { get; set; }

    public List<OrgTokenViewDTO> SelectedTokens { get; set; } = [];
}
