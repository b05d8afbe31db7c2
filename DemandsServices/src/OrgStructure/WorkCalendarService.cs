/*
 * Answers working-calendar questions by reading the organization's WorkCalendar afresh on each
 * call. Day types from the calendar are mapped to the CalendarDayType values that callers see.
 */
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using OrgStructure.Model;
using Demands.Services.OrgStructure.Adapter;

namespace Demands.Services.OrgStructure;

public class WorkCalendarService : IWorkCalendarService
{
    public DateTime GetNextWorkDay(DateTime date, int daysToAdd = 1) =>
        OrgStructureOrganization.Get().WorkCalendar.GetNextWorkDay(date, daysToAdd);

    public bool IsExtraRestDay(DateTime date) =>
        OrgStructureOrganization.Get().WorkCalendar.IsExtraRestDay(date);

    /// <summary>
    /// True when the day type is Rest or ExtraRest. ShortTimeWorkDay and NonWorkDay do not count.
    /// </summary>
    public bool IsRestOrExtraRestDay(DateTime date) =>
        OrgStructureOrganization.Get().WorkCalendar.GetDayType(date)
            .In(DayType.Rest, DayType.ExtraRest);

    public bool IsShortTimeWorkDay(DateTime date) =>
        OrgStructureOrganization.Get().WorkCalendar.GetDayType(date)
        == DayType.ShortTimeWorkDay;

    /// <summary>
    /// Either bound of the period may be missing, which leaves that side open. Both bounds are
    /// inclusive and are compared with the full DateTime key.
    /// </summary>
    public IReadOnlyDictionary<DateTime, CalendarDayType> GetSpecialDates(Period period,
        bool ignoreMovedDays = false)
    {
        var dayTimetables = OrgStructureOrganization.Get().WorkCalendar.SpecialDayMap.AsEnumerable();

        if (period.StartDate.HasValue)
        {
            dayTimetables = dayTimetables.Where(x => x.Key >= period.StartDate.Value);
        }

        if (period.FinishDate.HasValue)
        {
            dayTimetables = dayTimetables.Where(x => x.Key <= period.FinishDate.Value);
        }

        // When set, entries that carry a MovedFromDate are excluded.
        if (ignoreMovedDays)
        {
            dayTimetables = dayTimetables.Where(x => !x.Value.MovedFromDate.HasValue);
        }

        // The filters are applied lazily and run once, when the dictionary is built. A day type
        // with no mapping throws here.
        return new Dictionary<DateTime, CalendarDayType>(dayTimetables
            .Select(x => new KeyValuePair<DateTime, CalendarDayType>(x.Key, ToCalendarDayType(x.Value.DayType))));
    }

    /// <summary>
    /// Maps names one to one. A DayType that is not listed throws ArgumentOutOfRangeException
    /// rather than picking a default.
    /// </summary>
    private CalendarDayType ToCalendarDayType(DayType dayType) =>
        dayType switch
        {
            DayType.ExtraRest => CalendarDayType.ExtraRest,
            DayType.Rest => CalendarDayType.Rest,
            DayType.WorkDay => CalendarDayType.WorkDay,
            DayType.ShortTimeWorkDay => CalendarDayType.ShortTimeWorkDay,
            DayType.NonWorkDay => CalendarDayType.NonWorkDay,
            _ => throw new ArgumentOutOfRangeException(nameof(dayType), dayType, null)
        };
}
