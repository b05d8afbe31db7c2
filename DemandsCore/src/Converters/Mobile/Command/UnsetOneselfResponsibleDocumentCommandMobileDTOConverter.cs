/*
 * Maps the unset-oneself-responsible command from its mobile DTO, on top of the shared base
 * mapping.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class UnsetOneselfResponsibleDocumentCommandMobileDTOConverter
    : DocumentCommandMobileDTOConverter<UnsetOneselfResponsibleDocumentCommand,
        UnsetOneselfResponsibleDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<UnsetOneselfResponsibleDocumentCommandMobileDTO,
        UnsetOneselfResponsibleDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        // Ignored here, so a command built from a mobile request keeps RemovedDelegations at its
        // default value.
        config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
    }
}
