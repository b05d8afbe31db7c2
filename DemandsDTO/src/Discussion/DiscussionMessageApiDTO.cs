/*
 * Returns a stored discussion message to clients with its text, times, the sender's profile, its
 * addressees and its files. Both lists start empty, so a message with none holds empty lists
 * rather than null.
 */
using Demands.DTO.DocumentDetails;
using Demands.DTO.Employee;

namespace Demands.DTO.Discussion;

/// <summary>
/// A message of a document's discussion.
/// </summary>
public class DiscussionMessageApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public Guid DocumentId { get; set; }

    public string Text { get; set; }

    public DateTime CreateTime { get; set; }

    public DateTime? UpdateTime { get; set; }

    public ProfileApiDTO SenderProfile { get; set; }

    public List<DiscussionMessageReceiverApiDTO> Receivers { get; set; } = new();

    public List<AttachmentApiDTO> Attachments { get; set; } = new();
}
