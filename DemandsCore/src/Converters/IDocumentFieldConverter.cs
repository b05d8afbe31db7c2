namespace Demands.Core.Converters;

/// <summary>
/// Converts the value of one custom field of a document between its model form and the forms it
/// takes in storage (a string), in the web client and in the public API.
/// </summary>
public interface IDocumentFieldConverter
{
    /// <summary>The field is left out of the web client's form (both ways).</summary>
    bool DisableViewConvert { get; }

    /// <summary>The field is left out of the public API's form (both ways).</summary>
    bool DisableApiConvert { get; }

    /// <summary>The type the web client's value of the field is read into.</summary>
    Type ViewDTOType { get; }

    string ToDataDTO(object value);

    object FromDataDTO(string value);

    object ToViewDTO(object value);

    object FromViewDTO(object value);

    object ToApiDTO(object value);

    object FromApiDTO(object value);
}
