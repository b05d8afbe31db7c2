/*
 * An org group with names, title, a main flag, group type and components; Id is nullable, unlike
 * most ids in these views.
 */
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Application.View.DTO.OrgGroups;

public class OrgGroupViewDTO : ViewDTO
{
	public Guid? Id { get; set; }

	public string Name { get; set; }

	public string ShortName { get; set; }

	public string Title { get; set; }

	public bool IsMain { get; set; }

	public OrgGroupType Type { get; set; }

	public List<OrgGroupComponentViewDTO> Components { get; set; }
}
