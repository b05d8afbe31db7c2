using Demands.Core.Model.DocumentTypes;
using Demands.DTO;

namespace Demands.Core.Converters.PublicApi.Documents;

/// <summary>
/// A document type as the public API lists it; all members map by name.
/// </summary>
public class DocumentTypeApiDTOConverter : AutomapperApiDTOConverter<DocumentType, DocumentTypeApiDTO>
{
    protected override bool OnlyConvertToDTO => true;
}
