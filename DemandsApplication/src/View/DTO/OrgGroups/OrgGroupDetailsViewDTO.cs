/*
 * Details of one org group with the queries and commands available for it. OrgGroup is required at
 * initialisation, and both lists default to empty.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.OrgGroups;

public class OrgGroupDetailsViewDTO : ViewDTO
{
    public required OrgGroupViewDTO OrgGroup { get; set; }

    public List<QueryViewDTO> Queries { get; set; } = [];

    public List<CommandViewDTO> Commands { get; set; } = [];
}
