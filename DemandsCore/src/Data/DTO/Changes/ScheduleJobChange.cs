using System.Linq.Expressions;

namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Queues a background job; it is enqueued when the changes are saved, so a rolled back transaction
/// schedules nothing.
/// </summary>
public class ScheduleJobChange : IChange
{
    /// <summary>The job to run: a call of a public method, as Hangfire records it.</summary>
    public Expression<Func<Task>> MethodCall { get; set; }
    public JobPriority Priority { get; set; } = JobPriority.Normal;
    /// <summary>When set, the job waits until the parent job has finished.</summary>
    public string ParentJobId { get; set; }
}
