/*
 * Configures AutoMapper for the add-to-control document command and its mobile DTO. The shared
 * document command mapping is reused, and the DTO-to-command direction is the only one changed.
 */
using AutoMapper;
using Demands.Core.Converters.Public;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Employee;
using Demands.Application.Mobile;

namespace Demands.Core.Converters.Mobile.Command
{
public class AddToControlDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<AddToControlDocumentCommand, AddToControlDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<AddToControlDocumentCommandMobileDTO, AddToControlDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        
        // AddedControlSeat is excluded, so mapping from the DTO never writes it.
        config.ForMember(x => x.AddedControlSeat, x => x.Ignore());
    }
}
}
