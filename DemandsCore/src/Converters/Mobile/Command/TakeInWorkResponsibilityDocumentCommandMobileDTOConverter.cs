/*
 * Configures the AutoMapper mapping that turns the take-in-work responsibility command into its
 * mobile DTO, building on the shared document command mapping in the base class.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class TakeInWorkResponsibilityDocumentCommandMobileDTOConverter
    : DocumentCommandMobileDTOConverter<TakeInWorkResponsibilityDocumentCommand,
    TakeInWorkResponsibilityDocumentCommandMobileDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<TakeInWorkResponsibilityDocumentCommand,
        TakeInWorkResponsibilityDocumentCommandMobileDTO> config)
    {
        base.ConfigureToDTO(config);

        // These nested commands and insist flags on the DTO are ignored, so they keep their
        // default values instead of being filled by name-based mapping from the command.
        config.ForMember(x => x.SetResponsiblesCommand, x => x.Ignore());
        config.ForMember(x => x.AcquaintanceWithCommand, x => x.Ignore());
        config.ForMember(x => x.MarkAsReadyForImplementCommand, x => x.Ignore());
        config.ForMember(x => x.InsistOnMarkingAsReadyForImplement, x => x.Ignore());
        config.ForMember(x => x.ImplementCommand, x => x.Ignore());
        config.ForMember(x => x.InsistOnImplementing, x => x.Ignore());
    }
}
