using Demands.Application.View.DTO.DocumentDetails;

namespace Demands.Core.Converters.View.Documents;

/// <summary>
/// A document with its details for the web client; members map by name, the document by its own
/// converter.
/// </summary>
public class DocumentDetailsViewDTOConverter : AutomapperViewDTOConverter<Model.DocumentDetails, DocumentDetailsViewDTO>
{
    protected override bool OnlyConvertToDTO => true;
}
