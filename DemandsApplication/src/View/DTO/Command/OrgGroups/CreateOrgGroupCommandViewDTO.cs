/*
 * Command input carrying the whole org group to create.
 */
using Demands.Application.View.DTO.OrgGroups;

namespace Demands.Application.View.DTO.Command.OrgGroups
{
	public class CreateOrgGroupCommandViewDTO: CommandViewDTO
	{
		public OrgGroupViewDTO OrgGroup { get; set; }
	}
}
