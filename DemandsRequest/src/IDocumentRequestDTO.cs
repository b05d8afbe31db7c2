namespace Demands.Request;

/// <summary>
/// A request aimed at one document; the document type picks the handler table the request name is
/// resolved in.
/// </summary>
public interface IDocumentRequestDTO : IRequestDTO
{
    Guid DocumentId { get; }

    Guid DocumentTypeId { get; }
}
