using Demands.Core.Model.Documents;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Documents;

/// <summary>
/// A related document as the public API shows it: the relation's kind and the other document's
/// identifier and number; all members map by name.
/// </summary>
public class DocumentRelationApiDTOConverter : AutomapperApiDTOConverter<DocumentRelationInfo, DocumentRelationApiDTO>
{
    protected override bool OnlyConvertToDTO => true;
}
