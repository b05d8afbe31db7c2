using Hangfire;

namespace Demands.Services.Jobs;

/// <summary>
/// A recurring job: the job server creates <typeparamref name="TScheduler"/> from the container
/// and calls <see cref="Execute"/> by <see cref="CronExpression"/>.
/// </summary>
public abstract class RecurringJobScheduler<TScheduler> : IRecurringJobScheduler
    where TScheduler : RecurringJobScheduler<TScheduler>
{
    public abstract string JobId { get; }

    protected abstract string CronExpression { get; }

    public void Schedule()
    {
        RecurringJob.AddOrUpdate<TScheduler>(JobId, x => x.Execute(), CronExpression, new RecurringJobOptions { TimeZone = TimeZoneInfo.Local });
    }

    /// <summary>Entry point called by the job server.</summary>
    public Task Execute() => ExecuteJob();

    protected abstract Task ExecuteJob();
}
