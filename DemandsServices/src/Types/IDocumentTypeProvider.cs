using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Types;

/// <summary>The document types built at start, by id.</summary>
public interface IDocumentTypeProvider
{
    /// <summary>Replaces every type with the given ones.</summary>
    void Initialize(IEnumerable<DocumentType> documentTypes);

    /// <summary>The type; an unknown id gives a placeholder type, never null.</summary>
    DocumentType GetType(Guid typeId);

    IReadOnlyCollection<DocumentType> GetAllTypes();

    /// <summary>Adds the type or replaces the one with the same id.</summary>
    void Update(DocumentType documentType);
}
