using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

/// <summary>
/// A profile opened, viewed or downloaded a document (or one of its attachments); these are kept
/// apart from the command history.
/// </summary>
public class DocumentAccessHistoryItem : IHistoryItem
{
    public DocumentAccessHistoryItem()
    {
        Id = Guid.NewGuid();
    }

    public Guid Id { get; set; }

    public Guid DocumentId { get; set; }

    public Profile Profile { get; set; }

    public DocumentAccessEvent Event { get; set; }

    public DateTime Time { get; set; }

    /// <summary>Set only for attachment events.</summary>
    public Guid? AttachmentId { get; set; }

    public string AttachmentName { get; set; }
}
