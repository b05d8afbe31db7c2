using System.Linq.Expressions;
using Demands.Core.Data.DTO.Changes;

namespace Demands.Core.Data.API;

/// <summary>
/// Schedules background jobs with the changes of the current transaction: a job is enqueued only
/// when the changes are saved, so a transaction that fails schedules nothing.
/// </summary>
public static class JobStorage
{
    public static void ScheduleJob(Expression<Func<Task>> methodCall, JobPriority priority = JobPriority.Normal)
    {
        ScheduleJob(new ScheduleJobChange { MethodCall = methodCall, Priority = priority });
    }

    public static void ScheduleJob(ScheduleJobChange change)
    {
        ArgumentNullException.ThrowIfNull(change);
        ArgumentNullException.ThrowIfNull(change.MethodCall, nameof(change.MethodCall));
        ChangeStorage.Add(change);
    }

    public static void ScheduleHighPriorityJob(Expression<Func<Task>> methodCall)
    {
        ScheduleJob(methodCall, JobPriority.High);
    }
}
