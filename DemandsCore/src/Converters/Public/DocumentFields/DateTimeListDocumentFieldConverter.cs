/*
 * Keeps a list of dates as JSON text in storage; clients get the list unchanged.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding several dates.</summary>
public class DateTimeListDocumentFieldConverter : ValueDocumentFieldConverter<List<DateTime>>
{
    /// <summary>
    /// An untyped client value is read back into List&lt;DateTime&gt; through JSON.
    /// </summary>
    public DateTimeListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
