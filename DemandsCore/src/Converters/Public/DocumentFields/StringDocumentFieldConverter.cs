/*
 * Keeps a text value as JSON text in storage; clients get the string itself.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A text field.</summary>
public class StringDocumentFieldConverter : ValueDocumentFieldConverter<string>
{
    /// <summary>
    /// A null value stays null in every form.
    /// </summary>
    public StringDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
