using AutoMapper;
using Demands.Application.View.DTO;

namespace Demands.Core.Converters.View;

/// <summary>
/// An enum member as the web client shows it (<see cref="EnumValueViewDTO"/>: member name and
/// display name); back, the member named by Value, the enum's default when none is sent.
/// </summary>
public class EnumValueViewDTOConverter<TEnum> : AutomapperViewDTOConverter<TEnum, EnumValueViewDTO>
    where TEnum : struct, Enum
{
    protected override void ConfigureToDTO(IMappingExpression<TEnum, EnumValueViewDTO> config)
    {
        config.ConvertUsing((value, _) => EnumValueViewDTO.Get(value));
    }

    protected override void ConfigureFromDTO(IMappingExpression<EnumValueViewDTO, TEnum> config)
    {
        config.ConvertUsing((dto, _) => string.IsNullOrEmpty(dto?.Value) ? default : Enum.Parse<TEnum>(dto.Value));
    }
}
