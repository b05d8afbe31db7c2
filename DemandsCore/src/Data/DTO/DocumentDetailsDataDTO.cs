namespace Demands.Core.Data.DTO;

/// <summary>
/// A document with what is kept beside it: tags, the discussion summary and, for classified
/// documents, the access history and notification settings. The document cache holds these.
/// </summary>
public class DocumentDetailsDataDTO : DataDTO
{
    public DocumentDataDTO Document { get; set; }
    public List<TagDataDTO> Tags { get; set; } = new();
    public List<DiscussionMessageInfoDataDTO> Discussion { get; set; } = new();
    /// <summary>Loaded for classified documents only; empty otherwise.</summary>
    public List<DocumentAccessHistoryItemDataDTO> AccessHistory { get; set; } = new();
    /// <summary>Loaded for classified documents only; empty otherwise.</summary>
    public List<DocumentNotificationSettingsDataDTO> NotificationSettings { get; set; } = new();

    public DocumentDetailsDataDTO(DocumentDataDTO document)
    {
        Document = document;
    }
}
