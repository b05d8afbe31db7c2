namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// A field whose value is a plain value (a number, text, date, id, enum or a list or map of such):
/// the clients get the value itself, storage its JSON.
/// </summary>
public abstract class ValueDocumentFieldConverter<T> : BaseDocumentFieldConverter
{
    protected ValueDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(T);

    public override string ToDataDTO(object value) => value == null ? null : Json.Serialize(value);

    public override object FromDataDTO(string value) => value == null ? null : Json.Deserialize(value, typeof(T));

    public override object ToViewDTO(object value) => value;

    public override object FromViewDTO(object value) => As<T>(value);

    public override object ToApiDTO(object value) => value;

    public override object FromApiDTO(object value) => As<T>(value);
}
