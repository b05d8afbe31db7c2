/*
 * Groups org tokens under one token definition. Tokens starts as an empty list.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.OrgGroups;

public class OrgTokenGroupViewDTO : ViewDTO
{
    public TokenDefinitionViewDTO Definition { get; set; }

    public List<OrgTokenViewDTO> Tokens { get; set; } = [];
}
