/*
 * Maps the mobile reject DTO onto its domain command with the shared document command rules,
 * except for the scratch list.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class RejectDocumentCommandMobileDTOConverter :
    DocumentCommandMobileDTOConverter<RejectDocumentCommand, RejectDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<RejectDocumentCommandMobileDTO, RejectDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The scratch list is excluded from mapping, so nothing from the DTO reaches it.
        config.ForMember(x => x.ScratchList, x => x.Ignore());
    }
}
