/*
 * Maps acquaintance slots to their mobile DTO and resolves them back by id instead of building new
 * objects. The reverse maps, from a DTO or from a bare Guid, need the caller to put the owning
 * Document into the mapping context's Items under "Document". The slot is then looked up in that
 * document's Acquaintance list.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Signatures.Acquaintances;

namespace Demands.Core.Converters.Mobile.Signature
{
    public class AcquaintanceSlotMobileDTOConverter : AutomapperMobileDTOConverter<AcquaintanceSlot, AcquaintanceSlotMobileDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<AcquaintanceSlot, AcquaintanceSlotMobileDTO>();

            config.CreateMap<AcquaintanceSlotMobileDTO, AcquaintanceSlot>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));

            config.CreateMap<Guid, AcquaintanceSlot>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        private AcquaintanceSlot Get(Document document, Guid id)
        {
            // Returns null when no slot has the id; SingleOrDefault throws if two slots share it.
            return document.Acquaintance.SingleOrDefault(x => x.Id == id);
        }
    }
}
