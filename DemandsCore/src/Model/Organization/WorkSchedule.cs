namespace Demands.Core.Model.Organization;

/// <summary>
/// A working-time schedule of an org unit: working hours, breaks and allowed break length.
/// </summary>
public class WorkSchedule
{
    public Guid Id { get; set; }

    public string Description { get; set; }

    public TimeSpan? StartTime { get; set; }
    public TimeSpan? FinishTime { get; set; }

    public TimeSpan? MinBreakDuration { get; set; }
    public TimeSpan? MaxBreakDuration { get; set; }

    public List<WorkScheduleBreak> Breaks { get; set; } = new();

    /// <summary>Start of the first break; setting it creates the break when there is none.</summary>
    public TimeSpan? BreakStartTime
    {
        get => Breaks?.FirstOrDefault()?.StartTime;
        set => GetOrAddFirstBreak().StartTime = value;
    }

    /// <summary>End of the first break; setting it creates the break when there is none.</summary>
    public TimeSpan? BreakFinishTime
    {
        get => Breaks?.FirstOrDefault()?.FinishTime;
        set => GetOrAddFirstBreak().FinishTime = value;
    }

    private WorkScheduleBreak GetOrAddFirstBreak()
    {
        Breaks ??= new List<WorkScheduleBreak>();
        if (Breaks.Count == 0)
            Breaks.Add(new WorkScheduleBreak());
        return Breaks[0];
    }

    public override string ToString() => Description ?? $"{StartTime:hh\\:mm}-{FinishTime:hh\\:mm}";
}
