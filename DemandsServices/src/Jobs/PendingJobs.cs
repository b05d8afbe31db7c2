using Demands.Core;
using Demands.Core.Model.Documents;
using Demands.Services.Jobs.Push;

namespace Demands.Services.Jobs;

/// <summary>
/// Jobs queued by the current business transaction (a web request or a job); they are handed to
/// the schedulers (<see cref="IJobService.SchedulePendingJobs"/>) once the transaction is done.
/// </summary>
public static class PendingJobs
{
    private const string Key = "Demands.Services.Jobs.PendingJobs";

    private static List<Job> Jobs => BussinessTransactionContext.GetOrAdd(Key, new List<Job>());

    public static void Add(Job job)
    {
        if (job == null)
            throw new ArgumentNullException(nameof(job));
        var jobs = Jobs;
        lock (jobs)
            jobs.Add(job);
    }

    /// <summary>A copy of the queued jobs, in the order they were queued.</summary>
    public static List<Job> GetAll()
    {
        var jobs = Jobs;
        lock (jobs)
            return jobs.ToList();
    }

    public static void RemoveAll()
    {
        var jobs = Jobs;
        lock (jobs)
            jobs.Clear();
    }

    /// <summary>Queues indexing of the document; one job per document is enough.</summary>
    public static void AddDocumentTokensChangedJob(Document document)
    {
        var jobs = Jobs;
        lock (jobs)
        {
            if (jobs.OfType<DocumentTokensChangedJob>().Any(x => x.DocumentId == document.Id))
                return;
            jobs.Add(new DocumentTokensChangedJob(document.Id));
        }
    }

    public static void AddPushNotificationJob(NotificationJob job) => Add(job);
}
