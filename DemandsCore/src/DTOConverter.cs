namespace Demands.Core;

/// <summary>
/// Finds the registered converters by family and exact model or DTO type.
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

    public IEnumerable<IDTOConverter> GetByObjectType(DTOConverterMark mark, Type objectType) =>
        _converters.Where(x => x.Mark == mark && x.Type == objectType);

    public IEnumerable<IDTOConverter> GetByDTOType(DTOConverterMark mark, Type dtoType) =>
        _converters.Where(x => x.Mark == mark && x.DTOType == dtoType);
}
