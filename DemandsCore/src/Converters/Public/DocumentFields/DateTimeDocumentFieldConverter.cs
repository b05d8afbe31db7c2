/*
 * A date-and-time field whose value is a nullable DateTime, handled entirely by the shared value
 * field base.
 */
namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A date (and time) field.</summary>
public class DateTimeDocumentFieldConverter : ValueDocumentFieldConverter<DateTime?>
{
    public DateTimeDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }
}
