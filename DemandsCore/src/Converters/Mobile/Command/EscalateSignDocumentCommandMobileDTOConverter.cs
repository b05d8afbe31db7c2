/*
 * Maps escalate-sign document commands to and from their mobile DTOs using the shared
 * document-command rules, plus one extra rule for the incoming direction.
 */
using AutoMapper;
using Demands.Core.Converters.Mobile;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    public class
        EscalateSignDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<EscalateSignDocumentCommand, EscalateSignDocumentCommandMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<EscalateSignDocumentCommandMobileDTO, EscalateSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // NewDelegation is never read from the DTO, so a command built from mobile data leaves
            // it untouched by the mapping.
            config.ForMember(x => x.NewDelegation, x => x.Ignore());
        }
    }
}
