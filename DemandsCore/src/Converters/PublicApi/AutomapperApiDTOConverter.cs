using Demands.DTO;

namespace Demands.Core.Converters.PublicApi;

/// <summary>
/// Base of the converters between the domain model and the public API's DTOs.
/// </summary>
public class AutomapperApiDTOConverter<TEntity, TApiDTO> : AutomapperDTOConverter<TEntity, TApiDTO>
    where TApiDTO : ApiDTO
{
    public override DTOConverterMark Mark => DTOConverterMark.Api;
}
