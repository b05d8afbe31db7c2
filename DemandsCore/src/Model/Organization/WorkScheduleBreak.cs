namespace Demands.Core.Model.Organization;

/// <summary>
/// A break inside a working day (times of day).
/// </summary>
public class WorkScheduleBreak
{
    public TimeSpan? StartTime { get; set; }
    public TimeSpan? FinishTime { get; set; }
}
