/*
 * Web client command setting a discussion message's text and attachments, naming the message by
 * its id.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.DocumentDetails;

namespace Demands.Application.View.DTO.Command.Discussion;

public class EditDiscussionMessageCommandViewDTO : CommandViewDTO
{
	public Guid MessageId { get; set; }

	public string Text { get; set; }

	public List<AttachmentViewDTO> Attachments { get; set; }
}
