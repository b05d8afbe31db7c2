namespace Demands.Core;

/// <summary>
/// Finds the registered converters by family and model or DTO type.
/// </summary>
public class DTOConverter
{
    private readonly IReadOnlyList<IDTOConverter> _converters;

    public DTOConverter(IEnumerable<IDTOConverter> converters)
    {
        _converters = (converters ?? Enumerable.Empty<IDTOConverter>()).ToList();
    }

    public IEnumerable<IDTOConverter> Get(DTOConverterMark mark, Type objectType, Type dtoType) =>
        _converters.Where(x => x.Mark == mark && x.Type == objectType && x.DTOType == dtoType);

    /// <summary>
    /// The converters of the model type; for a type with none of its own, those of its nearest base
    /// type that has some (one converter of the base command type serves every command without a
    /// form of its own). The storage families (<see cref="DTOConverterMark.Default"/>,
    /// <see cref="DTOConverterMark.DataDTOConvert"/>) keep every value of one exact type and never
    /// fall back.
    /// </summary>
    public IEnumerable<IDTOConverter> GetByObjectType(DTOConverterMark mark, Type objectType)
    {
        var converters = _converters.Where(x => x.Mark == mark && x.Type == objectType).ToList();
        if (converters.Count > 0 || mark is DTOConverterMark.Default or DTOConverterMark.DataDTOConvert || objectType?.BaseType == null)
            return converters;
        return GetByObjectType(mark, objectType.BaseType);
    }

    public IEnumerable<IDTOConverter> GetByDTOType(DTOConverterMark mark, Type dtoType) =>
        _converters.Where(x => x.Mark == mark && x.DTOType == dtoType);
}
