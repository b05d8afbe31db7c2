/*
 * Maps preapprovement slots to their mobile DTOs by plain member mapping. The reverse maps, from a
 * DTO or a Guid, find the existing slot in the context's "Document" item; a null DTO maps to null.
 */
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures;
using System;
using System.Linq;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class PreapprovementSlotMobileDTOConverter : AutomapperMobileDTOConverter<PreapprovementSlot, PreapprovementSlotMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<PreapprovementSlot, PreapprovementSlotMobileDTO>();


            config.CreateMap<PreapprovementSlotMobileDTO, PreapprovementSlot>()
              .ConvertUsing((dto, x, c) => dto == null ? null : Get((Document)c.Items["Document"], dto.Id));

            config.CreateMap<Guid, PreapprovementSlot>().ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        private PreapprovementSlot Get(Document document, Guid id)
        {
            // Searches the Preapprovement lists of all approvements together. It returns null when
            // nothing matches and throws when the id occurs more than once.
            return document.Approvement.SelectMany(x => x.Preapprovement).SingleOrDefault(x => x.Id == id);
        }

    }
}
