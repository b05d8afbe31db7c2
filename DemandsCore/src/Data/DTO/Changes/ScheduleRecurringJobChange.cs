using System.Linq.Expressions;

namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Registers or replaces a recurring background job.
/// </summary>
public class ScheduleRecurringJobChange : IChange
{
    /// <summary>The recurring job id; the same name replaces the job registered before.</summary>
    public string Name { get; set; }
    public string CronExpression { get; set; }
    public Expression<Func<Task>> MethodCall { get; set; }
    public JobPriority Priority { get; set; } = JobPriority.Normal;
}
