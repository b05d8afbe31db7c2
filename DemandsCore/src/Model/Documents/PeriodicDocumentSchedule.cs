namespace Demands.Core.Model.Documents;

/// <summary>When a periodic document is created: at <see cref="StartTime"/> and then every <see cref="Period"/>.</summary>
public class PeriodicDocumentSchedule
{
    public DateTime StartTime { get; set; }

    public SchedulePeriod Period { get; set; }

    /// <summary>
    /// The time of the n-th creation after the start (n = 0 is the start itself). Months are
    /// counted from the start, so a start on the 31st gives the last day of shorter months.
    /// </summary>
    public DateTime GetNextStartTime(int n) => Period switch
    {
        SchedulePeriod.Day => StartTime.AddDays(n),
        SchedulePeriod.Week => StartTime.AddDays(7 * n),
        SchedulePeriod.Month => StartTime.AddMonths(n),
        SchedulePeriod.Quarter => StartTime.AddMonths(3 * n),
        SchedulePeriod.Year => StartTime.AddYears(n),
        _ => throw new ArgumentOutOfRangeException(nameof(Period), Period, null)
    };
}
