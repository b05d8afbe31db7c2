/*
 * Hands the queued pending jobs to every registered scheduler, each receiving the subset it
 * reports it can schedule, then clears the queue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Services.Jobs
{
    public class JobService : IJobService
    {
        private readonly IReadOnlyCollection<IJobScheduler> _jobSchedulers;

        public async Task SchedulePendingJobs()
        {
            var jobsToSchedule = PendingJobs.GetAll();
            // When nothing is queued, no scheduler is called.
            if (jobsToSchedule.IsEmpty())
                return;

            foreach (var jobScheduler in _jobSchedulers)
            {
                // A job can go to several schedulers or to none. A job that no scheduler accepts
                // is still removed at the end.
                var jobs = jobsToSchedule
                    .Where(x => jobScheduler.CanSchedule(x))
                    .ToList();

                // Each scheduler is called even when its filtered list is empty.
                await jobScheduler.Schedule(jobs);
            }

            // Reached only after every scheduler has finished. If one throws, the queue is left as
            // it was.
            PendingJobs.RemoveAll();
        }

        public JobService(IEnumerable<IJobScheduler> jobSchedulers)
        {
            // Copied to a list so the injected sequence is enumerated only once.
            _jobSchedulers = jobSchedulers.ToList();
        }
    }
}
