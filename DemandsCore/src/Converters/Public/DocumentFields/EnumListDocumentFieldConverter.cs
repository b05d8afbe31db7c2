namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding several members of the enum <typeparamref name="T"/>.</summary>
public class EnumListDocumentFieldConverter<T> : ValueDocumentFieldConverter<List<T>>
    where T : Enum
{
    public EnumListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
