namespace Demands.Services.Jobs;

/// <summary>Takes pending jobs of the kinds it knows and schedules their execution.</summary>
public interface IJobScheduler
{
    bool CanSchedule(Job job);

    Task Schedule(IEnumerable<Job> jobs);
}
