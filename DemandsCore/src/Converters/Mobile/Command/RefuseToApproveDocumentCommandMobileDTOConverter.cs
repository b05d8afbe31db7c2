/*
 * Configures the AutoMapper mapping from the mobile refuse-to-approve DTO to its domain command.
 * It applies the shared document command rules first, then stops the mapper from filling two slot
 * collections.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class RefuseToApproveDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<RefuseToApproveDocumentCommand, RefuseToApproveDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RefuseToApproveDocumentCommandMobileDTO, RefuseToApproveDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The DTO never supplies the started approvement or implementation slot lists. The mapper
        // leaves both members alone.
        config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
        config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
    }
}
