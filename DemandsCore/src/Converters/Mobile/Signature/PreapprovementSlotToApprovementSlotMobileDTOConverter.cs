/*
 * Registers a one-way AutoMapper conversion from a preapprovement slot to the approvement slot
 * DTO, with Convert building the result by hand.
 */
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures.Approvements;
using System;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class PreapprovementSlotToApprovementSlotMobileDTOConverter : AutomapperMobileDTOConverter<PreapprovementSlot, ApprovementSlotMobileDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<PreapprovementSlot, ApprovementSlotMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            // ConvertUsing turns off member-by-member mapping, so a property added to the DTO
            // stays at its default unless Convert sets it.
            config.ConvertUsing(Convert);
        }

        /// <summary>
        /// Presents a preapprovement in the approvement DTO shape, so the mobile app can show both
        /// kinds alike.
        /// </summary>
        private ApprovementSlotMobileDTO Convert(PreapprovementSlot slot, ApprovementSlotMobileDTO a)
        {
            // The owner fills both Owner and Responsible, and Purpose comes from the parent
            // approvement slot. The state is cast by numeric value rather than by name, so the two
            // enums must match value for value.
            return new ApprovementSlotMobileDTO
            {
                Id = slot.Id,
                Owner = slot.Owner.ToMobileDTO(),
                StartDate = slot.StartDate,
                Purpose = slot.ApprovementSlot.Purpose,
                ApprovementState = (Demands.Mobile.DTO.Signatures.Approvements.ApprovementState)slot.PreapprovementState,
                Responsible = slot.Owner.ToMobileDTO(),
                Signature = slot.Signature.ToMobileDTO()
            };
        }
     }
}
