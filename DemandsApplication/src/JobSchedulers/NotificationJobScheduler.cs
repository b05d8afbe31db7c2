/*
 * Provides the shared scheduling of push notifications for the concrete notification schedulers.
 * Each incoming job is converted once to its view DTO through an overridable conversion. One
 * medium-priority job then pushes that DTO through the broadcaster. If the DTO asks for external
 * delivery, one further job per registered external service sends it there. Subclasses customize
 * this by overriding the conversion or the per-job Schedule.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Push;
using Demands.Core.Data.API;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Microsoft.Extensions.Logging;

namespace Demands.Application.JobSchedulers
{
    public abstract class NotificationJobScheduler<TJob, TViewDTO> : JobScheduler<TJob>
        where TViewDTO : PushMessageViewDTO
        where TJob : NotificationJob
    {
        protected readonly IExternalNotificationServiceProvider ExternalNotificationServiceProvider;
        protected readonly IBroadcaster Broadcaster;
        protected readonly ILogger<NotificationJobScheduler<TJob, TViewDTO>> Logger;

        protected override void Schedule(IEnumerable<TJob> jobs)
        {
            var jsToPush = jobs.ToList();
            foreach (var job in jsToPush)
            {
                Schedule(job);
            }
        }

        protected virtual void Schedule(TJob job)
        {
            var messageDTO = ToMessageViewDTO(job);

            JobStorage.ScheduleJob(
                () => ExecutePush(messageDTO),
                Core.Data.DTO.Changes.JobPriority.Medium
            );

            // Only service names go into the queued jobs, and each job looks its service up again
            // through the provider when it runs. With services A and B and the flag set, one job
            // becomes three queued jobs.
            if (messageDTO.NotifyViaExternalServices)
            {
                foreach (var service in ExternalNotificationServiceProvider.GetAll())
                {
                    JobStorage.ScheduleJob(
                        () => ExecuteNotify(messageDTO, service.Name),
                        Core.Data.DTO.Changes.JobPriority.Medium
                    );
                }
            }
        }

        protected virtual TViewDTO ToMessageViewDTO(TJob job)
        {
            return job.ToMessageViewDTO<TJob, TViewDTO>();
        }

        /// <summary>
        /// Generic in TDto rather than TViewDTO, so subclasses can push other DTO types, as the
        /// discussion scheduler does with its document-changed DTO.
        /// </summary>
        public async Task ExecutePush<TDto>(TDto messageDTO)
            where TDto : PushMessageViewDTO
        {
            await Broadcaster.Send(messageDTO);
        }

        public async Task ExecuteNotify<TDto>(TDto messageDTO, string externalNotificationServiceName)
            where TDto : PushMessageViewDTO
        {
            // The scope attaches the notification title to both log entries below. If SendAsync
            // throws, the finish entry is not written and the exception reaches the caller.
            using var _ = Logger.BeginScope("{Title}", messageDTO.NotificationTitle);

            Logger.LogInformation("Start notifying employee {EmployeeLogin} about {MessageType} via {NotificationService}",
                messageDTO.ReceiverLogin,
                messageDTO.Type,
                externalNotificationServiceName);

            await ExternalNotificationServiceProvider.Get(externalNotificationServiceName).SendAsync(messageDTO);

            Logger.LogInformation("Finish notifying employee {EmployeeLogin} about {MessageType} via {NotificationService}",
                messageDTO.ReceiverLogin,
                messageDTO.Type,
                externalNotificationServiceName);
        }

        protected NotificationJobScheduler(IExternalNotificationServiceProvider externalNotificationServiceProvider, 
            IBroadcaster broadcaster,
            ILogger<NotificationJobScheduler<TJob, TViewDTO>> logger)
        {
            ExternalNotificationServiceProvider = externalNotificationServiceProvider;
            Broadcaster = broadcaster;
            Logger = logger;
        }
    }
}
