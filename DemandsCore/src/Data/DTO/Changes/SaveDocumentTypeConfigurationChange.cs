namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Inserts or updates the stored configuration of a document type.
/// </summary>
public class SaveDocumentTypeConfigurationChange : IChange
{
    public DocumentTypeConfigurationDataDTO Configuration { get; set; }
}
