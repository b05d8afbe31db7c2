using Demands.Core.Model;

namespace Demands.Core.Data.DTO;

/// <summary>
/// A directed link between two documents.
/// </summary>
public class DocumentRelationDataDTO : EntityDataDTO
{
    public DocumentRelationType Type { get; set; }
    public Guid SourceId { get; set; }
    public Guid TargetId { get; set; }
    public DocumentInfoDataDTO Source { get; set; }
    public DocumentInfoDataDTO Target { get; set; }
    /// <summary>Groups the links of one relation chain.</summary>
    public Guid ChainId { get; set; }
}
