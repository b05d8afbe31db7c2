namespace Demands.Services.Jobs;

/// <summary>
/// Scheduler of the jobs of type <typeparamref name="TJob"/>: a subclass overrides
/// <see cref="ScheduleAsync"/> or, for work that needs no waiting, <see cref="Schedule(IEnumerable{TJob})"/>.
/// </summary>
public abstract class JobScheduler<TJob> : IJobScheduler where TJob : Job
{
    public virtual bool CanSchedule(Job job) => job is TJob;

    Task IJobScheduler.Schedule(IEnumerable<Job> jobs) => ScheduleAsync(jobs.OfType<TJob>().ToList());

    protected virtual Task ScheduleAsync(IEnumerable<TJob> jobs)
    {
        Schedule(jobs);
        return Task.CompletedTask;
    }

    protected virtual void Schedule(IEnumerable<TJob> jobs)
    {
    }
}
