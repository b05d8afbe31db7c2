/*
 * Maps implementation delegations to API DTOs, taking Title and Text from the delegation's Task
 * and leaving both null when there is no task. Incoming DTOs and Guids resolve to delegations
 * already present in the Document taken from the mapping context's "Document" item.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Signatures;

namespace Demands.Core.Converters.PublicApi.Signatures;

public class ImplementationDelegationApiDTOConverter : AutomapperApiDTOConverter<ImplementationDelegation, ImplementationDelegationApiDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<ImplementationDelegation, ImplementationDelegationApiDTO>()
            .ForMember(x => x.Title, x => x.MapFrom((d, _) => d.Task?.Title))
            .ForMember(x => x.Text, x => x.MapFrom((d, _) => d.Task?.Text));
        config.CreateMap<ImplementationDelegationApiDTO, ImplementationDelegation>()
            .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        config.CreateMap<Guid, ImplementationDelegation>()
            .ConvertUsing((Guid dto, ImplementationDelegation x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
    }

    private ImplementationDelegation Get(Document document, Guid id)
    {
        // Delegations are searched across every implementation slot of the document. An id that
        // appears in two slots makes SingleOrDefault throw, and an unknown id gives null.
        return document.Implementation.SelectMany(x => x.Delegations).SingleOrDefault(x => x.Id == id);
    }
    /// <summary>
    /// Overload for the DTO route, where a null DTO maps to null instead of reading its Id.
    /// </summary>
    private ImplementationDelegation Get(Document document, ImplementationDelegationApiDTO dto)
    {
        if (dto is not null)
            return Get(document, dto.Id);
        return null;
    }
}
