/*
 * Converts a DateTime to its calendar date, dropping the time.
 */
namespace Demands;

public static class DateTimeExtensions
{
    public static DateOnly ToDateOnly(this DateTime self) => DateOnly.FromDateTime(self);
}
