using Demands.Core.Model;

namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A document this one is related to.
/// </summary>
public class DocumentRelationApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public DocumentInfoApiDTO Source { get; set; }

    public DocumentRelationType Type { get; set; }
}
