/*
 * Turns text typed in search into a period of whole days, either end of which may be open. Parse
 * tries a two-ended range, then a start-only form with "с", then an end-only form with "по", and
 * finally the whole text as one value. The first form whose parts all read wins. Each part is read
 * by ParseSingle as a day, a month or a year, and the Day and Month helpers stretch it to its
 * first and last day. ParseExact accepts only the fixed "dd.MM.yyyy" forms.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Demands.Common;
using Demands.Core.Model;

namespace Demands.Services.PeriodParser;

/// <summary>
/// Reads periods typed in search: a date ("01.03.2024", "1.3.24", "01.03"), a month ("март 2024",
/// "03.2024"), a year ("2024"), or a range of them ("с 01.03.2024 по 05.03.2024", "с 01.03.2024",
/// "по 05.03.2024", "01.03.2024 - 05.03.2024"). Both ends of a period are inclusive days.
/// </summary>
public class PeriodParser
{
    /// <summary>
    /// Dates are read in a fixed culture, so the result does not depend on the culture the server
    /// runs in.
    /// </summary>
    private static readonly CultureInfo Russian = CultureInfo.GetCultureInfo("ru-RU");

    /// <summary>
    /// The stems are in calendar order, so a found index plus one is the month number.
    /// </summary>
    private static readonly string[] MonthStems =
        { "январ", "феврал", "март", "апрел", "ма", "июн", "июл", "август", "сентябр", "октябр", "ноябр", "декабр" };

    /// <summary>
    /// The start group is lazy, so the first separator splits the text: "1.3.24 - 5.3.24" gives
    /// "1.3.24" and "5.3.24". "по" counts as a separator only with spaces around it.
    /// </summary>
    private static readonly Regex RangeRegex = new(@"^\s*(?:с\s+)?(?<from>.+?)\s*(?:-|–|—|\s+по\s+)\s*(?<to>.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    private static readonly Regex FromRegex = new(@"^\s*с\s+(?<from>.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    private static readonly Regex ToRegex = new(@"^\s*по\s+(?<to>.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>The period the text means, or null when it is not a period.</summary>
    public Period Parse(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return null;
        text = text.Trim();

        var range = RangeRegex.Match(text);
        if (range.Success)
        {
            var from = ParseSingle(range.Groups["from"].Value);
            var to = ParseSingle(range.Groups["to"].Value);
            // If either end fails to read, the text falls through to the later forms. For "март
            // 2024 - май 2024" the period runs from the start of March to the end of May: 1 March
            // to 31 May 2024.
            if (from != null && to != null)
                return new Period { StartDate = from.StartDate, FinishDate = to.FinishDate };
        }

        var fromOnly = FromRegex.Match(text);
        if (fromOnly.Success && ParseSingle(fromOnly.Groups["from"].Value) is { } start)
            return new Period { StartDate = start.StartDate };

        var toOnly = ToRegex.Match(text);
        if (toOnly.Success && ParseSingle(toOnly.Groups["to"].Value) is { } finish)
            return new Period { FinishDate = finish.FinishDate };

        return ParseSingle(text);
    }

    /// <summary>
    /// The period written exactly as <see cref="Period.ToString"/> writes it (a token's text), or
    /// null.
    /// </summary>
    public Period ParseExact(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return null;
        text = text.Trim();
        const string format = "dd.MM.yyyy";

        // Only one space is allowed around "с" and "по", and both dates must have two-digit day,
        // two-digit month and a four-digit year.
        var range = Regex.Match(text, @"^с (?<from>\d{2}\.\d{2}\.\d{4}) по (?<to>\d{2}\.\d{2}\.\d{4})$");
        if (range.Success
            && TryExact(range.Groups["from"].Value, format, out var from)
            && TryExact(range.Groups["to"].Value, format, out var to))
            return new Period { StartDate = from, FinishDate = to };

        var start = Regex.Match(text, @"^с (?<from>\d{2}\.\d{2}\.\d{4})$");
        if (start.Success && TryExact(start.Groups["from"].Value, format, out from))
            return new Period { StartDate = from };

        var finish = Regex.Match(text, @"^по (?<to>\d{2}\.\d{2}\.\d{4})$");
        if (finish.Success && TryExact(finish.Groups["to"].Value, format, out to))
            return new Period { FinishDate = to };

        // A lone exact date is a one-day period.
        if (TryExact(text, format, out var day))
            return new Period { StartDate = day, FinishDate = day };

        return null;
    }

    /// <summary>One day, month or year as a period.</summary>
    private static Period ParseSingle(string text)
    {
        // A trailing year word is dropped before matching: "2024 г." becomes "2024", and "марта
        // 2024 года" becomes "марта 2024".
        text = Regex.Replace(text.Trim().ToLowerInvariant(), @"\s*(г|года?)\.?$", string.Empty).TrimEnd('.', ' ');
        if (text.Length == 0)
            return null;

        // A full or short date; a date without a year is in the current year.
        if (DateTime.TryParseExact(text, new[] { "d.M.yyyy", "d.M.yy", "dd.MM.yyyy", "dd.MM.yy" }, Russian, DateTimeStyles.None, out var date))
            return Day(date);
        var dayMonth = Regex.Match(text, @"^(?<d>\d{1,2})\.(?<m>\d{1,2})$");
        // "01.03" reads as 1 March of the current year. "31.02" is rejected by TryDate, so
        // ParseSingle returns null instead of throwing.
        if (dayMonth.Success && TryDate(SystemTime.Today.Year, int.Parse(dayMonth.Groups["m"].Value), int.Parse(dayMonth.Groups["d"].Value), out date))
            return Day(date);

        // A month by number: "03.2024".
        var monthYear = Regex.Match(text, @"^(?<m>\d{1,2})\.(?<y>\d{4})$");
        // "03.2024" is not taken by the date formats above, because they need three parts, so it
        // lands here as March 2024.
        if (monthYear.Success && TryDate(int.Parse(monthYear.Groups["y"].Value), int.Parse(monthYear.Groups["m"].Value), 1, out date))
            return Month(date);

        // A month by name, with or without a year: "март 2024", "марта".
        var named = Regex.Match(text, @"^(?<name>[а-яё]+)(?:\s+(?<y>\d{4}))?$");
        if (named.Success)
        {
            var name = named.Groups["name"].Value;
            // A name matches a stem it starts with and exceeds by at most two letters, so "марта"
            // gives "март", which is March. The stem "ма" accepts only "май", "мая" and "мае".
            var month = Array.FindIndex(MonthStems, stem => name.StartsWith(stem) && name.Length <= stem.Length + 2 && (stem != "ма" || name is "май" or "мая" or "мае"));
            if (month >= 0)
            {
                var year = named.Groups["y"].Success ? int.Parse(named.Groups["y"].Value) : SystemTime.Today.Year;
                return Month(new DateTime(year, month + 1, 1));
            }
        }

        // A year.
        if (Regex.IsMatch(text, @"^\d{4}$") && int.TryParse(text, out var y) && y is >= 1900 and <= 2999)
            return new Period { StartDate = new DateTime(y, 1, 1), FinishDate = new DateTime(y, 12, 31) };

        return null;
    }

    private static Period Day(DateTime date) => new() { StartDate = date.Date, FinishDate = date.Date };

    /// <summary>
    /// The last day is the day before the next month's first day: February 2024 gives 1 to 29
    /// February.
    /// </summary>
    private static Period Month(DateTime first) => new() { StartDate = first, FinishDate = first.AddMonths(1).AddDays(-1) };

    private static bool TryDate(int year, int month, int day, out DateTime date)
    {
        date = default;
        // The month is checked first because DateTime.DaysInMonth throws for a month outside 1 to
        // 12. Days past the month's end are rejected here instead of making the DateTime
        // constructor throw.
        if (month is < 1 or > 12 || day < 1 || day > DateTime.DaysInMonth(year, month))
            return false;
        date = new DateTime(year, month, day);
        return true;
    }

    private static bool TryExact(string text, string format, out DateTime date) =>
        DateTime.TryParseExact(text, format, Russian, DateTimeStyles.None, out date);
}
