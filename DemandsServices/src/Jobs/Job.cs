namespace Demands.Services.Jobs;

/// <summary>
/// Work queued during a business transaction (<see cref="PendingJobs"/>) and handed to the job
/// schedulers that accept it once the transaction has finished.
/// </summary>
public abstract class Job
{
}
