/*
 * Turns a ScheduleJobChange into a Hangfire background job, built through a new
 * BackgroundJobClient on each call. A change with no parent job id is enqueued straight onto the
 * queue chosen from its priority. A change with a parent is created waiting on that parent and
 * moves to the same queue only after the parent succeeds.
 */
using Demands.Core.Data.DTO.Changes;
using Demands.Infrastructure.Jobs;
using Demands.Storage.DataServices;
using Demands.Storage.DataServices.Handlers;

using Hangfire;
using Hangfire.States;

namespace Demands.Storage.EF.InMemory.DataServices
{
    public class InMemoryHangfireScheduleJobChangeHandler : GenericChangeHandler<ScheduleJobChange>
    {
        /// <summary>
        /// The context is not used; scheduling goes only through Hangfire and not the database.
        /// </summary>
        protected override void Handle(ScheduleJobChange change, DemandsContext context)
        {
            Handle(change);
        }

        internal void Handle(ScheduleJobChange change)
        {
            var client = new BackgroundJobClient();

            if (change.ParentJobId.IsNullOrEmpty())
            {
                client.Create(change.MethodCall, new EnqueuedState(JobQueues.ToQueue(change.Priority)));
                return;
            }

            var continuedJob = new EnqueuedState(JobQueues.ToQueue(change.Priority));

            // Awaiting parent is required. otherwise hangfire runs the child first and parent concurently, which can be a problem
            var awaitingState = new AwaitingState(change.ParentJobId, continuedJob, JobContinuationOptions.OnlyOnSucceededState);

            client.Create(change.MethodCall, awaitingState);
        }
    }
}
