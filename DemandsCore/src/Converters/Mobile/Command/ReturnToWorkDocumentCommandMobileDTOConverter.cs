/*
 * Maps the return-to-work command and its mobile DTO using only the inherited document command
 * rules.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class ReturnToWorkDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<ReturnToWorkDocumentCommand, ReturnToWorkDocumentCommandMobileDTO>
{
}
