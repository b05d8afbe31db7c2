/*
 * Maps empowerment slots to API DTOs by convention. It turns a DTO or a Guid back into the slot
 * with that id in the Document, which must be supplied in the mapping context's Items under
 * "Document".
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Signatures;

namespace Demands.Core.Converters.PublicApi.Signatures;

public class EmpowermentSlotApiDTOConverter : AutomapperApiDTOConverter<EmpowermentSlot, EmpowermentSlotApiDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<EmpowermentSlot, EmpowermentSlotApiDTO>();
        config.CreateMap<EmpowermentSlotApiDTO, EmpowermentSlot>()
            .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));
        config.CreateMap<Guid, EmpowermentSlot>()
            .ConvertUsing((Guid dto, EmpowermentSlot x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
    }

    private EmpowermentSlot Get(Document document, Guid id)
    {
        // No matching slot gives null, and duplicate ids make SingleOrDefault throw.
        return document.Empowerment.SingleOrDefault(x => x.Id == id);
    }
}
