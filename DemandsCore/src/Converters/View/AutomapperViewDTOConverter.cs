using Demands.Application.View.DTO;

namespace Demands.Core.Converters.View;

/// <summary>
/// Base of the converters between the domain model and the web front end's DTOs.
/// </summary>
public class AutomapperViewDTOConverter<TEntity, TViewDTO> : AutomapperDTOConverter<TEntity, TViewDTO>
    where TViewDTO : ViewDTO
{
    public override DTOConverterMark Mark => DTOConverterMark.View;
}
