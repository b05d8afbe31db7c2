/*
 * Maps the mobile refuse-to-implement DTO onto its domain command using the shared document
 * command rules. The one exception is that the started implementation slots are never filled.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class RefuseToImplementDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<RefuseToImplementDocumentCommand, RefuseToImplementDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RefuseToImplementDocumentCommandMobileDTO, RefuseToImplementDocumentCommand> config)
    {
        // Keeps the base converter's document command mappings. The ignore rule below only adds to
        // them.
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
    }
}
