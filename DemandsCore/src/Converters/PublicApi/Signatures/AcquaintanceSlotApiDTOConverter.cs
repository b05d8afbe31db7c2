/*
 * Maps acquaintance slots to the API DTO by convention. It maps a DTO or a bare Guid back to the
 * slot with that id in the Document, which the caller must put in the mapping context's Items
 * under "Document".
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Signatures;

namespace Demands.Core.Converters.PublicApi.Signatures;

public class AcquaintanceSlotApiDTOConverter : AutomapperApiDTOConverter<AcquaintanceSlot, AcquaintanceSlotApiDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {

        config.CreateMap<AcquaintanceSlot, AcquaintanceSlotApiDTO>();
        config.CreateMap<AcquaintanceSlotApiDTO, AcquaintanceSlot>()
            .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));
        config.CreateMap<Guid, AcquaintanceSlot>()
            .ConvertUsing((Guid dto, AcquaintanceSlot x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
    }

    private AcquaintanceSlot Get(Document document, Guid id)
    {
        // Returns null when no slot has the id, and SingleOrDefault throws when several do.
        return document.Acquaintance.SingleOrDefault(x => x.Id == id);
    }
}
