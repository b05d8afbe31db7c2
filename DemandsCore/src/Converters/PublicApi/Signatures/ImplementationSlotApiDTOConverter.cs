/*
 * Maps implementation slots to API DTOs and back. Outgoing, ResponsibleDelegations is computed by
 * GetResponsibleDelegations. Incoming, a DTO or Guid is resolved to the slot with that id in the
 * Document the caller stores in the mapping context under "Document".
 */
using System;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.DTO.Signatures;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.Api;

namespace Demands.Core.Converters.PublicApi.Signatures;

public class ImplementationSlotApiDTOConverter : AutomapperApiDTOConverter<ImplementationSlot, ImplementationSlotApiDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<ImplementationSlot, ImplementationSlotApiDTO>()
            .ForMember(x => x.ResponsibleDelegations, x => x.MapFrom(GetResponsibleDelegations));
        config.CreateMap<ImplementationSlotApiDTO, ImplementationSlot>()
            .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));
        config.CreateMap<Guid, ImplementationSlot>()
            .ConvertUsing((Guid dto, ImplementationSlot x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
    }

    private ImplementationSlot Get(Document document, Guid id)
    {
        // Null when the id is not found, and an exception from SingleOrDefault if it is found more
        // than once.
        return document.Implementation.SingleOrDefault(x => x.Id == id);
    }

    /// <summary>
    /// A slot that already has a signature reports an empty list, not null. Otherwise each
    /// delegation from GetEndResponsiblesDelegations(true) is converted with ToApiDTO.
    /// </summary>
    private List<ImplementationDelegationApiDTO> GetResponsibleDelegations(ImplementationSlot slot, ImplementationSlotApiDTO a)
    {
        if (slot.Signature is not null)
            return new List<ImplementationDelegationApiDTO>();
        
        return slot.GetEndResponsiblesDelegations(true)
            .Select(x => x.ToApiDTO())
            .ToList();
    }
}
