/*
 * Adapts the generic send-for-approval converter to this concrete command and DTO pair, adding one
 * more ignored member on top of the inherited DTO-to-command rules.
 */
using AutoMapper;

using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    /// <summary>
    /// Представляет класс конвертера с типом получателя -
    /// <see cref="SendToApprovementDocumentCommand"/> и источником -
    /// <see cref="SendToApprovementDocumentCommandMobileDTO"/>.
    /// </summary>
    public class SendToApprovementDocumentCommandMobileDTOConverter :
        SendToApprovementBaseDocumentCommandMobileDTOConverter<SendToApprovementDocumentCommand,
            SendToApprovementDocumentCommandMobileDTO>
    {
        protected override void ConfigureFromDTO
            (IMappingExpression<SendToApprovementDocumentCommandMobileDTO, SendToApprovementDocumentCommand> config)
        {
            // The base call runs first so the slot members it ignores, and any rules above it in
            // the hierarchy, stay in place before this class adds its own.
            base.ConfigureFromDTO(config);
            // DocumentNumber is not filled from the DTO, and the Ignore keeps AutoMapper
            // configuration validation from reporting it as unmapped.
            config.ForMember
                (x => x.DocumentNumber,
                 x => x.Ignore());
        }
    }
}
