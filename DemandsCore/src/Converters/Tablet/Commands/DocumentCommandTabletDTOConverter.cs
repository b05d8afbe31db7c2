/*
 * Generic base for the tablet converters of document commands. Outbound, it reduces the command's
 * document and profile to their ids. Inbound, it leaves the object-valued members and the command
 * id unassigned. Each subclass calls these overrides first and then adds rules for its own
 * members.
 */
using AutoMapper;
using Demands.Core.Model.Commands;
using Demands.Tablet.DTO.Command;

namespace Demands.Core.Converters.Tablet.Commands;

public class DocumentCommandTabletDTOConverter<TCommand, TCommandTabletDTO> : AutomapperTabletDTOConverter<TCommand, TCommandTabletDTO> 
    where TCommand : DocumentCommand
    where TCommandTabletDTO : DocumentCommandTabletDTO
{
    protected override void ConfigureToDTO(IMappingExpression<TCommand, TCommandTabletDTO> config)
    {
        base.ConfigureToDTO(config);
        // Only the ids of the document and profile reach the tablet, not the objects.
        config.ForMember(x => x.DocumentId, x => x.MapFrom(c=> c.Document.Id));
        config.ForMember(x => x.ProfileId, x => x.MapFrom(c=> c.Profile.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<TCommandTabletDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The DTO holds no document, profile, command id or history item, so the mapping does not
        // assign these members.
        config.ForMember(x => x.Document, x => x.Ignore())
            .ForMember(x => x.Profile, x => x.Ignore())
            .ForMember(x => x.Id, x => x.Ignore())
            .ForMember(x => x.HistoryItem, x => x.Ignore());
    }
}
