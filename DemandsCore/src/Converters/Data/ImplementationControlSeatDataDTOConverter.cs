/*
 * Maps implementation control seats to their data DTO and back with AutoMapper. Outgoing, the
 * owner, granter seat and task references become ids; incoming, only the owner is rebuilt from its
 * id.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data;

public class ImplementationControlSeatDataDTOConverter : AutomapperDataDTOConverter<
    ImplementationControlSeat, ImplementationControlSeatDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<ImplementationControlSeat, ImplementationControlSeatDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // Owner is read without a null check, so every seat mapped to a DTO needs an Owner. A null
        // granter seat or task gives a null id. ImplementationSlotId is not filled here.
        config
            .ForMember(x => x.OwnerAppointmentId, x => x.MapFrom((s, _) => s.Owner.Id))
            .ForMember(x => x.GranterSeatId, x => x.MapFrom((s, _) => s.GranterSeat?.Id))
            .ForMember(x => x.ImplementationSlotId, x => x.Ignore())
            .ForMember(x => x.ImplementationTaskId, x => x.MapFrom((s, _) => s.ImplementationTask?.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<ImplementationControlSeatDataDTO, ImplementationControlSeat> config)
    {
        base.ConfigureFromDTO(config);
        // GranterSeat and ImplementationTask are not rebuilt from the DTO and stay unset by this
        // mapping.
        config
            .ForMember(x => x.Owner, x => x.MapFrom((s, _) => s.OwnerAppointmentId.ToAppointment()))
            .ForMember(x => x.GranterSeat, x => x.Ignore())
            .ForMember(x => x.ImplementationTask, x => x.Ignore());
    }
}
