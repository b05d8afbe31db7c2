/*
 * Command input identifying by Guid the one assistant to remove.
 */
using System;

namespace Demands.Application.View.DTO.Command.Assistants
{
	public class RemoveAssistantCommandViewDTO : CommandViewDTO
	{		
		public Guid AssistantId { get; set; }
	}
}
