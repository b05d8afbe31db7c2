namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Saves a document changed by one transaction: the document row, its new history items, its
/// relations and the chain of snapshots.
/// </summary>
public class SaveDocumentChange : IChange
{
    public Guid DocumentId { get; set; }
    /// <summary>A document not stored yet: its record is added instead of loaded.</summary>
    public bool IsNew { get; set; }
    /// <summary>The document as it was before the transaction changed it; null for a new document.</summary>
    public DocumentDataDTO OriginalDocument { get; set; }
    /// <summary>The document as it is to be stored.</summary>
    public DocumentDataDTO ChangedDocument { get; set; }
    /// <summary>History items added by the transaction, in the order the commands ran.</summary>
    public List<DocumentHistoryItemDataDTO> DocumentHistory { get; set; } = new();
    /// <summary>Snapshots of the document after each of those commands, in the same order.</summary>
    public List<DocumentSnapshotDataDTO> DocumentSnapshots { get; set; } = new();
}
