/*
 * Maps the resend-to-approvement command and its mobile DTO entirely through the shared
 * send-to-approvement base converter, adding no rules of its own.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class ResendToApprovementDocumentCommandMobileDTOConverter :
    SendToApprovementBaseDocumentCommandMobileDTOConverter<ResendToApprovementDocumentCommand, ResendToApprovementDocumentCommandMobileDTO>
{
}
