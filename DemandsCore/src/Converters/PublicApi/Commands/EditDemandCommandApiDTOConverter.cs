using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>The edit command and its blank (the blank of a new document, too).</summary>
public class EditDemandCommandApiDTOConverter : EditBaseDemandCommandApiDTOConverter<EditDocumentCommand, EditDemandCommandApiDTO>
{
}
