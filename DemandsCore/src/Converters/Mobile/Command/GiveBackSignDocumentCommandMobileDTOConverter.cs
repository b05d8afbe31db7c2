/*
 * Maps give-back-sign document commands to and from their mobile DTOs using the shared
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
        GiveBackSignDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<GiveBackSignDocumentCommand, GiveBackSignDocumentCommandMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<GiveBackSignDocumentCommandMobileDTO, GiveBackSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // ReturnedDelegation is never read from the DTO, so a command built from mobile data
            // leaves it untouched by the mapping.
            config.ForMember(x => x.ReturnedDelegation, x => x.Ignore());
        }
    }
}
