namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding one member of the enum <typeparamref name="T"/>.</summary>
public class EnumDocumentFieldConverter<T> : ValueDocumentFieldConverter<T>
    where T : Enum
{
    public EnumDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
