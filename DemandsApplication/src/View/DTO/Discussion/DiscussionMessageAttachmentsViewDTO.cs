/*
 * Holds a creation date, a list of attachments and a separate list of discussion-attachment
 * download queries; nothing here ties an entry of one list to an entry of the other.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries.Discussion;

namespace Demands.Application.View.DTO.Discussion;

public class DiscussionMessageAttachmentsViewDTO : ViewDTO
{
	public DateTime CreateDate { get; set; }

	public List<AttachmentViewDTO> Attachments { get; set; }

	public List<DownloadDiscussionAttachmentQueryViewDTO> DownloadAttachmentQueries { get; set; }
}
