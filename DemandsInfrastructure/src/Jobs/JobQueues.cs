using Demands.Core.Data.DTO.Changes;

namespace Demands.Infrastructure.Jobs;

/// <summary>
/// Hangfire queues by job priority. The normal queue is Hangfire's "default", so a job enqueued
/// without a queue is still served; medium priority shares it.
/// </summary>
public static class JobQueues
{
    public const string HighPriority = "high";
    public const string NormalPriority = "default";
    public const string LowPriority = "low";

    public static string ToQueue(this JobPriority priority) => priority switch
    {
        JobPriority.High => HighPriority,
        JobPriority.Low => LowPriority,
        _ => NormalPriority
    };
}
