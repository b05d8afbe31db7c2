/*
 * Maps approvement slots to API DTOs, filling Responsible from GetResponsible converted with
 * ToApiDTO. It resolves incoming DTOs or Guids back to existing slots of the Document stored in
 * the mapping context's "Document" item.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Application.Api;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;
using Demands.DTO.Signatures;

namespace Demands.Core.Converters.PublicApi.Signatures;

public class ApprovementSlotApiDTOConverter : AutomapperApiDTOConverter<ApprovementSlot, ApprovementSlotApiDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<ApprovementSlot, ApprovementSlotApiDTO>()
            .ForMember(x => x.Responsible, x => x.MapFrom((s, _) => s.GetResponsible().ToApiDTO()));
        config.CreateMap<ApprovementSlotApiDTO, ApprovementSlot>()
            .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto?.Id));
        config.CreateMap<Guid, ApprovementSlot>()
            .ConvertUsing((Guid dto, ApprovementSlot x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
    }

    private ApprovementSlot Get(Document document, Guid? id)
    {
        if (id == null)
            return null;

        // SingleOrDefault yields null when no slot matches and throws when more than one shares
        // the id.
        return document.Approvement.SingleOrDefault(x => x.Id == id.Value);
    }
}
