/*
 * Maps the unset-oneself-controller command to and from its mobile DTO, where the seat and its
 * slot travel as identifiers rather than as objects.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command;

public class UnsetOneselfControllerDocumentCommandMobileDTOConverter
    : DocumentCommandMobileDTOConverter<UnsetOneselfControllerDocumentCommand,
        UnsetOneselfControllerDocumentCommandMobileDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<UnsetOneselfControllerDocumentCommandMobileDTO,
        UnsetOneselfControllerDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        // Incoming DTOs carry only SeatId, so Seat is mapped from that identifier.
        config.ForMember(x => x.Seat, x => x.MapFrom((c, _) => c.SeatId));
    }

    protected override void ConfigureToDTO(IMappingExpression<UnsetOneselfControllerDocumentCommand,
        UnsetOneselfControllerDocumentCommandMobileDTO> config)
    {
        base.ConfigureToDTO(config);

        // The null-conditional gives a null SlotId when the seat's implementation task is null or
        // not an Entity. For a task with Id 7, the DTO gets SlotId 7.
        config.ForMember(x => x.SlotId, x => x.MapFrom((c, _) => (c.Seat.ImplementationTask as Entity)?.Id));
        config.ForMember(x => x.SeatId, x => x.MapFrom((c, _) => (c.Seat as Entity).Id));
    }
}
