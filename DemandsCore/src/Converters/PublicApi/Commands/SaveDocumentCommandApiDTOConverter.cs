using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>Saving (filing) a document: the comment maps by name.</summary>
public class SaveDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<SaveDocumentCommand, SaveDocumentCommandApiDTO>
{
}
