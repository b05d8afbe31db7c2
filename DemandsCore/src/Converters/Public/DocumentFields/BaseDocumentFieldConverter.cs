using Demands.Common;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>
/// Base of the custom field converters. The stored form of a value is its JSON text; a null value
/// is null in every form.
/// </summary>
public abstract class BaseDocumentFieldConverter : IDocumentFieldConverter
{
    protected BaseDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
    {
        DisableViewConvert = disableViewConvert;
        DisableApiConvert = disableApiConvert;
    }

    public bool DisableViewConvert { get; }

    public bool DisableApiConvert { get; }

    public abstract Type ViewDTOType { get; }

    protected static IJsonSerializer Json => Service<IJsonSerializer>.GetInstance();

    public abstract string ToDataDTO(object value);

    public abstract object FromDataDTO(string value);

    public abstract object ToViewDTO(object value);

    public abstract object FromViewDTO(object value);

    public abstract object ToApiDTO(object value);

    public abstract object FromApiDTO(object value);

    /// <summary>
    /// A value of a client form as <typeparamref name="T"/>: as it is when it already is one,
    /// otherwise read from its JSON (a request body gives untyped JSON values).
    /// </summary>
    protected static T As<T>(object value) => value is null ? default : value is T typed ? typed : Json.Deserialize<T>(Json.Serialize(value));
}
