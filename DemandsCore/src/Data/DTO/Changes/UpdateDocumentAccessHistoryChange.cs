namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Records an access event in the access history of a document.
/// </summary>
public class UpdateDocumentAccessHistoryChange : IChange
{
    public Guid DocumentId { get; set; }
    public DocumentAccessHistoryItemDataDTO HistoryItem { get; set; }
    /// <summary>Only refresh the time of the matching entry (same profile and event) when there is one.</summary>
    public bool UpdateTimeOnly { get; set; }
}
