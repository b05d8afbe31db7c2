/*
 * One org group component: its component type and a list of org tokens.
 */
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Application.View.DTO.OrgGroups;

public class OrgGroupComponentViewDTO : ViewDTO
{
	public OrgGroupComponentType Type { get; set; }

	public List<OrgTokenViewDTO> Tokens { get; set; }
}
