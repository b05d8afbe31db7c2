/*
 * Web client command naming, by id, the discussion message to delete.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Discussion;

public class DeleteDiscussionMessageCommandViewDTO : CommandViewDTO
{
	public Guid MessageId { get; set; }
}
