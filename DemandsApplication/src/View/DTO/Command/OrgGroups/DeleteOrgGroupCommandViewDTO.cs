/*
 * Command input identifying by Id the org group to delete.
 */
using System;

namespace Demands.Application.View.DTO.Command.OrgGroups
{
	public class DeleteOrgGroupCommandViewDTO: CommandViewDTO
	{
		public Guid Id { get; set; }
	}
}
