/*
 * Shows a preapprovement slot in the approvement slot view shape, mapping one way only through a
 * hand-built Convert.
 */
using AutoMapper;

using Demands.Core.Model.Signatures;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO;

namespace Demands.Core.Converters.View.Signatures
{
    public class PreapprovementSlotToApprovementSlotViewDTOConverter : AutomapperViewDTOConverter<PreapprovementSlot, ApprovementSlotViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<PreapprovementSlot, ApprovementSlotViewDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ConvertUsing(Convert);
        }

        private ApprovementSlotViewDTO Convert(PreapprovementSlot slot, ApprovementSlotViewDTO a)
        {
            // The owner is mapped twice, into both Owner and Responsible. Purpose is read from the
            // parent ApprovementSlot, and the state from PreapprovementState, both as enum names.
            return new ApprovementSlotViewDTO
                   {
                       Id = slot.Id,
                       Owner = slot.Owner.ToViewDTO(),
                       StartDate = slot.StartDate,
                       Purpose = slot.ApprovementSlot.Purpose.ToString(),
                       ApprovementState = slot.PreapprovementState.ToString(),
                       Responsible = slot.Owner.ToViewDTO(),
                       Signature = slot.Signature.ToViewDTO()
                   };
        }
    }
}
