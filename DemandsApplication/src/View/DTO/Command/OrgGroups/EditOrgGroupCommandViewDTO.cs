/*
 * Command input carrying the edited org group as one view.
 */
using Demands.Application.View.DTO.OrgGroups;

namespace Demands.Application.View.DTO.Command.OrgGroups
{
	public class EditOrgGroupCommandViewDTO : CommandViewDTO
	{
		public OrgGroupViewDTO OrgGroup { get; set; }
	}
}
