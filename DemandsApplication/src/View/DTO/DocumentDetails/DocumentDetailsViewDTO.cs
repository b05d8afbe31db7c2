/*
 * Bundles what a document's details view receives in one object: the document, the commands and
 * queries on it, signature slot list types, three discussion counters and a flag for sending
 * messages, tags, a profile id and two scratch viewer flags. Each list starts empty, not null, so
 * it can be iterated without a check.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Search;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.DocumentDetails;

public class DocumentDetailsViewDTO : ViewDTO
{
	public DocumentViewDTO Document { get; set; }

	public List<DocumentCommandViewDTO> Commands { get; set; } = new();

	public List<DocumentQueryViewDTO> Queries { get; set; } = new();

	public List<SignatureSlotListType> SignatureSlotListTypes { get; set; } = new();

	public int UnreadDiscussionMessagesCount { get; set; }

	public int DiscussionMessagesCount { get; set; }

	public int DiscussionMessagesAttachmentsCount { get; set; }

	public bool CanSendDiscussionMessage { get; set; }

	public List<TagViewDTO> Tags { get; set; } = new();

	public Guid ProfileId { get; set; }

	/// <summary>
	/// ShowScratchViewer and OpenScratchViewer are set separately; nothing here makes one follow
	/// from the other.
	/// </summary>
	public bool ShowScratchViewer { get; set; }

	public bool OpenScratchViewer { get; set; }
}
