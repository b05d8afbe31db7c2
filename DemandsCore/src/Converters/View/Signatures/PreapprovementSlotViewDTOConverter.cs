/*
 * Maps preapprovement slots to view DTOs member by member. Mapping back from a DTO or a bare Guid
 * returns the existing slot, found in the document passed in the mapping context's Items under
 * "Document".
 */
using System;
using System.Linq;

using AutoMapper;

using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Core.Converters.View.Signatures
{
    public class PreapprovementSlotViewDTOConverter : AutomapperViewDTOConverter<PreapprovementSlot, PreapprovementSlotViewDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<PreapprovementSlot, PreapprovementSlotViewDTO>();

            config.CreateMap<PreapprovementSlotViewDTO, PreapprovementSlot>()
                  .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));

            config.CreateMap<Guid, PreapprovementSlot>()
                  .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        private PreapprovementSlot Get(Document document, Guid id)
        {
            // Searches the preapprovements of every approvement and returns null when none match.
            // SingleOrDefault throws if two share the id.
            return document.Approvement.SelectMany(x => x.Preapprovement).SingleOrDefault(x => x.Id == id);
        }
    }
}
