using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>The command that created a document, as the document's history shows it.</summary>
public class CreateDemandCommandApiDTOConverter : EditBaseDemandCommandApiDTOConverter<CreateDocumentCommand, CreateDemandCommandApiDTO>
{
}
