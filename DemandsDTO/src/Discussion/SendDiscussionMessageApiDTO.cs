using Demands.DTO.DocumentDetails;

namespace Demands.DTO.Discussion;

/// <summary>
/// A new message to a document's discussion; the client chooses its identifier. It may quote an
/// earlier message.
/// </summary>
public class SendDiscussionMessageApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public Guid DocumentId { get; set; }

    public string Text { get; set; }

    public List<DiscussionMessageReceiverApiDTO> Receivers { get; set; } = new();

    /// <summary>Files uploaded before (by their identifiers).</summary>
    public List<AttachmentApiDTO> Attachments { get; set; } = new();

    public Guid? QuoteMessageId { get; set; }
}
