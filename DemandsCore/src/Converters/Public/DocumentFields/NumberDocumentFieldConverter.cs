/*
 * Keeps a nullable whole number as JSON text, and the value itself for clients.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A whole number field.</summary>
public class NumberDocumentFieldConverter : ValueDocumentFieldConverter<int?>
{
    /// <summary>
    /// A client's untyped number is read back into int? through JSON.
    /// </summary>
    public NumberDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
