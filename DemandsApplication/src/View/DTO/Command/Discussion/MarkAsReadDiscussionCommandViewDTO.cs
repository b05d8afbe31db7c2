/*
 * Command input listing one document's discussion message ids to mark read; the constructor starts
 * the list empty, not null.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.Discussion
{
	public class MarkAsReadDiscussionCommandViewDTO : CommandViewDTO
	{
		public List<Guid> MessagesIds { get; set; }

		public Guid DocumentId { get; set; }

		public MarkAsReadDiscussionCommandViewDTO()
		{
			MessagesIds = new List<Guid>();
		}
	}
}
