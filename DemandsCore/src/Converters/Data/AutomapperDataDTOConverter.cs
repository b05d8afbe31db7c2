using Demands.Core.Data.DTO;

namespace Demands.Core.Converters.Data;

/// <summary>
/// Base of the converters between the domain model and the storage's data contracts
/// (<see cref="DTOConverterMark.DataDTOConvert"/>). Registered through
/// <c>RegisterDataAutomapping</c> it serves data read from integrated systems instead
/// (<see cref="DTOConverterMark.Integration"/>).
/// </summary>
public class AutomapperDataDTOConverter<TEntity, TDataDTO> : AutomapperDTOConverter<TEntity, TDataDTO>
    where TDataDTO : DataDTO
{
    public AutomapperDataDTOConverter(DTOConverterMark mark = DTOConverterMark.DataDTOConvert)
    {
        Mark = mark;
    }

    public override DTOConverterMark Mark { get; }
}
