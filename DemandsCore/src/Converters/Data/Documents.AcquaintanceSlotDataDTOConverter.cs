/*
 * Maps an acquaintance slot to its API DTO and back, on top of the shared signature slot mapping.
 * Outgoing, the sender becomes its appointment id and the parent slot id is copied after mapping.
 * Incoming, the sender is looked up from that id and the parent slot stays unset.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data;

/// <summary>
/// Конвертер слота Ознакомления для передачи в API.
/// </summary>
public class AcquaintanceSlotDataDTOConverter : SignatureSlotDataDTOConverter<AcquaintanceSlot, AcquaintanceSlotDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<AcquaintanceSlot, AcquaintanceSlotDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // AfterMap runs FillParentSlot once all member maps have finished.
        config.ForMember(x => x.SenderAppointmentId, x => x.MapFrom(s => s.Sender.Id))
            .AfterMap(FillParentSlot);
    }

    protected override void ConfigureFromDTO(IMappingExpression<AcquaintanceSlotDataDTO, AcquaintanceSlot> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.Sender, x => x.MapFrom(dto => dto.SenderAppointmentId.GetAppointment()));
        // Because of this, a DTO's ParentSlotId never restores ParentSlot.
        config.ForMember(x => x.ParentSlot, x => x.Ignore());
    }

    /// <summary>
    /// When the slot has no parent, ParentSlotId is left as it was, so a root slot keeps the DTO's
    /// default value.
    /// </summary>
    private static void FillParentSlot(AcquaintanceSlot entity, AcquaintanceSlotDataDTO dataDTO)
    {
        if (entity.ParentSlot != null)
        {
            dataDTO.ParentSlotId = entity.ParentSlot.Id;
        }
    }
}
