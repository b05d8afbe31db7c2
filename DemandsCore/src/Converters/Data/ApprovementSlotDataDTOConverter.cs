/*
 * Configures AutoMapper mappings between approval slots and their data DTOs, on top of the shared
 * signature-slot mapping. Outbound, Purpose is left out. Inbound, two after-map steps run in the
 * order they are registered: the first links child objects back to the new entity, and the second
 * derives Purpose from the DTO.
 */
using System;
using System.Linq;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Demands.Core.Converters;
using Demands.Core.Model.Signatures;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using static System.Net.Mime.MediaTypeNames;

namespace Demands.Core.Converters.Data
{
    public class ApprovementSlotDataDTOConverter : SignatureSlotDataDTOConverter<ApprovementSlot, ApprovementSlotDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<ApprovementSlot, ApprovementSlotDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Purpose is not written to the DTO. Inbound it is set only by FillPurpose.
            config.ForMember(x => x.Purpose, x => x.Ignore());
        }

        protected override void ConfigureFromDTO(IMappingExpression<ApprovementSlotDataDTO, ApprovementSlot> config)
        {
            base.ConfigureFromDTO(config);
            config
                .AfterMap(FillDelegationsSlotAndPreapprovement)
                .AfterMap(FillPurpose);
        }

        private void FillDelegationsSlotAndPreapprovement(ApprovementSlotDataDTO dataDTO, ApprovementSlot entity)
        {
            // Points each mapped delegation back at its owning slot.
            entity.Delegations.ForEach(x => x.Slot = entity);
            foreach (var slotDTO in dataDTO.Preapprovement)
            {
                // Single throws if a DTO preapprovement Id matches no mapped child, or matches
                // more than one. Ids must therefore be unique within the list.
                var slotEntiy = entity.Preapprovement.Single(x => x.Id == slotDTO.Id);
                slotEntiy.ApprovementSlot = entity;
                // The parent is searched for in the same list. A ParentId with no match, such as a
                // null one for a root entry, leaves Parent null.
                slotEntiy.Parent = entity.Preapprovement.SingleOrDefault(x => x.Id == slotDTO.ParentId);
            }
        }

        private void FillPurpose(ApprovementSlotDataDTO dataDTO, ApprovementSlot entity)
        {
            // Only when Purpose has a value and SlotPurpose is null or empty does entity.Purpose
            // get Purpose's string form. Otherwise it keeps whatever the base mapping gave it.
            if (dataDTO.Purpose.HasValue && dataDTO.SlotPurpose.IsNullOrEmpty())
            {
                entity.Purpose = dataDTO.Purpose?.ToString();
            }
        }
    }
}
