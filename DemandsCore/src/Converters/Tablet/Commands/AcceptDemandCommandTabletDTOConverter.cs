/*
 * Sets up the two-way AutoMapper mapping between an accept command and its tablet DTO. It adds
 * scratch-list handling and skips approval-only members, on top of the shared document and profile
 * rules that the base converter applies first.
 */
using AutoMapper;
using System.Linq.Expressions;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Tablet.DTO.Command.Document;

namespace Demands.Core.Converters.Tablet.Commands;

public class AcceptDemandCommandTabletDTOConverter : DocumentCommandTabletDTOConverter<AcceptDocumentCommand, AcceptDemandCommandTabletDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<AcceptDocumentCommand, AcceptDemandCommandTabletDTO> config)
    {
        base.ConfigureToDTO(config);
        // A command with no scratch list gives a null ScratchListId rather than failing.
        config.ForMember(x => x.ScratchListId, x => x.MapFrom((c, _) => c.ScratchList?.Id));
    }
    
    protected override void ConfigureFromDTO(IMappingExpression<AcceptDemandCommandTabletDTO, AcceptDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The started slots and procuration have no DTO source, so the mapping leaves them
        // unassigned. The scratch list is filled from the DTO's id.
        config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore())
            .ForMember(x => x.StartedImplementationSlots, x => x.Ignore())
            .ForMember(x => x.Procuration, x => x.Ignore())
            .ForMember(x => x.ScratchList, x => x.MapFrom((c, _) => c.ScratchListId));
    }
}
