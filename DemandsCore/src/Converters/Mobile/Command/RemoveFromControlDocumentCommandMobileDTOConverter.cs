/*
 * Maps the mobile remove-from-control DTO onto its domain command with the shared document command
 * rules. The removed control seat is not mapped.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class RemoveFromControlDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<RemoveFromControlDocumentCommand, RemoveFromControlDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RemoveFromControlDocumentCommandMobileDTO, RemoveFromControlDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        // The mapper leaves the removed control seat untouched, so the DTO cannot set which seat
        // was removed.
        config.ForMember(x => x.RemovedControlSeat, x => x.Ignore());
    }
}
