namespace Demands.Core.Data.DTO;

/// <summary>
/// Stored settings of a document type; Id is the document type id.
/// </summary>
public class DocumentTypeConfigurationDataDTO : EntityDataDTO
{
    /// <summary>The configuration serialized as JSON; the concrete configuration type is found by Id.</summary>
    public string ValueJson { get; set; }
}
