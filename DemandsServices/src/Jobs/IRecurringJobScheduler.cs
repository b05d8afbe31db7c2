namespace Demands.Services.Jobs;

/// <summary>A job run on a schedule, registered with the job server at start.</summary>
public interface IRecurringJobScheduler
{
    /// <summary>Id of the recurring job on the job server; unique among schedulers.</summary>
    string JobId { get; }

    /// <summary>Adds the job to the job server or updates its schedule.</summary>
    void Schedule();
}
