namespace Demands.Services.Jobs;

public interface IJobService
{
    /// <summary>Hands the jobs queued in the current business transaction to the schedulers.</summary>
    Task SchedulePendingJobs();
}
