/*
 * A discussion message for the client: its id and document id, two read flags, attachments with a
 * separate list of download queries, and edit and delete command objects. IsRead and
 * IsReadByMyself are independent flags, so one can be set without the other; the lists and
 * commands have no defaults and stay null unless filled.
 */
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries.Discussion;

namespace Demands.Application.View.DTO.Discussion;

public class DiscussionMessageViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public Guid DocumentId { get; set; }

	public bool IsRead { get; set; }

	public bool IsReadByMyself { get; set; }

	public List<AttachmentViewDTO> Attachments { get; set; }

	public List<DownloadDiscussionAttachmentQueryViewDTO> DownloadAttachmentQueries { get; set; }

	public EditDiscussionMessageCommandViewDTO EditDiscussionMessageCommand { get; set; }

	public DeleteDiscussionMessageCommandViewDTO DeleteDiscussionMessageCommand { get; set; }
}
