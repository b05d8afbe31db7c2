/*
 * Download-attachment query that also names a discussion message by id.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Discussion;

public class DownloadDiscussionAttachmentQueryViewDTO : DownloadAttachmentQueryViewDTO
{
	public Guid DiscussionMessageId { get; set; }
}
