// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// The production calendar: Saturdays and Sundays are rest days, other days working days, unless
/// the special-day map says otherwise.
/// </summary>
public class WorkCalendar
{
    public WorkCalendar(IReadOnlyDictionary<DateTime, SpecialDay> specialDayMap)
    {
        SpecialDayMap = specialDayMap.ToDictionary(x => x.Key.Date, x => x.Value);
    }

    /// <summary>Special days by date (time of day dropped).</summary>
    public IReadOnlyDictionary<DateTime, SpecialDay> SpecialDayMap { get; }

    public DayType GetDayType(DateTime date)
    {
        if (SpecialDayMap.TryGetValue(date.Date, out var special))
            return special.DayType;

        return date.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? DayType.Rest : DayType.WorkDay;
    }

    internal bool IsWorkDay(DateTime date) => GetDayType(date) is DayType.WorkDay or DayType.ShortTimeWorkDay;

    public bool IsExtraRestDay(DateTime date) => GetDayType(date) == DayType.ExtraRest;

    /// <summary>
    /// The date <paramref name="daysToAdd"/> working days after <paramref name="date"/> (time of day kept).
    /// With 0, the date itself when it is a working day, else the next working day.
    /// </summary>
    public DateTime GetNextWorkDay(DateTime date, int daysToAdd = 1)
    {
        var result = date;
        if (daysToAdd <= 0)
        {
            while (!IsWorkDay(result))
                result = result.AddDays(1);
            return result;
        }

        for (var added = 0; added < daysToAdd;)
        {
            result = result.AddDays(1);
            if (IsWorkDay(result))
                added++;
        }

        return result;
    }
}
