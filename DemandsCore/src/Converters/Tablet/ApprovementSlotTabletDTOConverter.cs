/*
 * Maps approval slots to tablet DTOs and back. Going out, Title, Subtitle and Icon are left
 * unmapped. Coming in, neither a DTO nor a bare Guid builds a new slot. Each is looked up by id
 * among the approval slots of the Document stored in the mapping context's Items, which
 * ConvertFromDTO supplies.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Tablet.DTO.Signatures;
using Demands.Storage;

namespace Demands.Core.Converters.Tablet
{
    public class ApprovementSlotTabletDTOConverter : AutomapperTabletDTOConverter<ApprovementSlot, ApprovementSlotTabletDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<ApprovementSlot, ApprovementSlotTabletDTO>()
                .ForMember(x => x.Title, x => x.Ignore())
                .ForMember(x => x.Subtitle, x => x.Ignore())
                .ForMember(x => x.Icon, x => x.Ignore());

            config.CreateMap<ApprovementSlotTabletDTO, ApprovementSlot>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));

            config.CreateMap<Guid, ApprovementSlot>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        private ApprovementSlot Get(Document document, Guid id)
        {
            // Returns null when no slot has the id, and throws if two slots share it.
            return document.Approvement.SingleOrDefault(x => x.Id == id);
        }
    }
}
