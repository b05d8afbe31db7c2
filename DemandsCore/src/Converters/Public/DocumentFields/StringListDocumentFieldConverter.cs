/*
 * Keeps a list of texts as JSON text in storage; clients get the list unchanged.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding several texts.</summary>
public class StringListDocumentFieldConverter : ValueDocumentFieldConverter<List<string>>
{
    /// <summary>
    /// An untyped client list is read back into List&lt;string&gt; through JSON.
    /// </summary>
    public StringListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
