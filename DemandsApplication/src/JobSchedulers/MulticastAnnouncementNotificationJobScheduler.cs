/*
 * Sends announcement notifications in delayed batches instead of queuing one job per message.
 * Schedule converts all incoming jobs to message DTOs and queues a single medium-priority job.
 * That job walks the messages batch by batch and pushes each one through the broadcaster. When a
 * message asks for it, the job also sends it through each external notification service.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Push;
using Demands.Core.Data.API;
using Demands.Services.Jobs.Push;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Demands;
using System.Threading.Tasks;

namespace Demands.Application.JobSchedulers
{
    public class MulticastAnnouncementNotificationJobScheduler
        : NotificationJobScheduler<MulticastAnnouncementNotificationJob, MulticastAnnouncementMessageViewDTO>
    {
        /// <summary>
        /// Messages per batch. Assuming Batch yields chunks of up to this size, 450 messages go out
        /// as 200, 200 and 50, each chunk preceded by a 10-second pause.
        /// </summary>
        private const int BatchSize = 200;

        protected override void Schedule(IEnumerable<MulticastAnnouncementNotificationJob> jobs)
        {
            var jsToPush = jobs.ToList();
            BatchedSchedule(jsToPush);
        }

        private void BatchedSchedule(IEnumerable<MulticastAnnouncementNotificationJob> jobs)
        {
            var messages = jobs.Select(x => x.ToMessageViewDTO()).ToList();
            JobStorage.ScheduleJob(() => ExecuteMulticast(messages), Core.Data.DTO.Changes.JobPriority.Medium);
        }

        public async Task ExecuteMulticast(List<MulticastAnnouncementMessageViewDTO> messages)
        {
            foreach (var batched in messages.Batch(BatchSize))
            {
                // The pause comes before every batch, the first one included.
                System.Threading.Thread.Sleep(BatchDelay);

                var tasks = new List<Task>();
                foreach (var message in batched)
                {
                    // External services are called directly here, not as separate per-service jobs
                    // as the base class does; a failing send is logged and later batches still go out.
                    tasks.Add(Broadcaster.Send(message));

                    if (message.NotifyViaExternalServices)
                    {
                        foreach (var service in ExternalNotificationServiceProvider.GetAll())
                        {
                            tasks.Add(service.SendAsync(message));
                        }
                    }
                }
                // Task.WhenAll rethrows only one exception, so the catch walks all tasks and logs
                // each faulted one. Swallowing the exception lets the remaining batches still be
                // sent.
                try
                {
                    await Task.WhenAll(tasks);
                }
                catch (Exception)
                {
                    foreach (var failed in tasks.Where(t => t.IsFaulted))
                    {
                        Logger.LogError(failed.Exception, "Sending an announcement notification failed.");
                    }
                }
            }
        }

        public MulticastAnnouncementNotificationJobScheduler(IExternalNotificationServiceProvider externalNotificationServiceProvider,
            IBroadcaster broadcaster,
            ILogger<MulticastAnnouncementNotificationJobScheduler> logger) : base(externalNotificationServiceProvider, broadcaster, logger)
        {
        }

        /// <summary>
        /// The wait applied before each batch.
        /// </summary>
        private static readonly TimeSpan BatchDelay = TimeSpan.FromSeconds(10);
    }
}
