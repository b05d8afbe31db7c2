/*
 * Formats a DateTime as year-month-day with no time part, for the XML date fields.
 */
namespace Demands.Infrastructure.EdocXml.Extensions;

internal static class DateExtensions
{
    public static string ToXmlDate(this DateTime self) => self.ToString("yyyy-MM-dd");
}
