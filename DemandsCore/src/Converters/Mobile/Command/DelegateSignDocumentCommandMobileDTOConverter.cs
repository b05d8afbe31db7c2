/*
 * Configures AutoMapper for the delegate-sign document command, reusing the shared document
 * command mapping and excluding one member from the DTO-to-command direction.
 */
using AutoMapper;
using Demands.Core.Converters.Public;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
public class DelegateSignDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<DelegateSignDocumentCommand, DelegateSignDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<DelegateSignDocumentCommandMobileDTO, DelegateSignDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        
        // NewDelegation is ignored, so it is never filled from the DTO.
        config.ForMember(x => x.NewDelegation, x => x.Ignore());
    }
}
}
