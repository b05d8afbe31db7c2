/*
 * Maps a reject command to and from its tablet DTO. It adds the optional scratch list on top of
 * the base document and profile handling.
 */
using AutoMapper;
using System.Linq.Expressions;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Tablet.DTO.Command.Document;

namespace Demands.Core.Converters.Tablet.Commands;

public class RejectDocumentCommandTabletDTOConverter : DocumentCommandTabletDTOConverter<RejectDocumentCommand, RejectDemandCommandTabletDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<RejectDocumentCommand, RejectDemandCommandTabletDTO> config)
    {
        base.ConfigureToDTO(config);
        // A null scratch list maps to a null id.
        config.ForMember(x => x.ScratchListId, x => x.MapFrom((c, _) => c.ScratchList?.Id));
    }
    
    protected override void ConfigureFromDTO(IMappingExpression<RejectDemandCommandTabletDTO, RejectDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // Unlike the accept converter, no extra command members are ignored here. Only the scratch
        // list is added, taken from the DTO's id.
        config.ForMember(x => x.ScratchList, x => x.MapFrom((c, _) => c.ScratchListId));
    }
}
