/*
 * Binds the shared notification scheduler to mark-as-read notification jobs and their view DTO.
 * Scheduling, pushing and external notification all come unchanged from the base class, and the
 * constructor only passes its dependencies on.
 */
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;
using Microsoft.Extensions.Logging;

namespace Demands.Application.JobSchedulers
{
    public class MarkDiscussionMessagesAsReadNotificationJobScheduler : NotificationJobScheduler<MarkDiscussionMessagesAsReadNotificationJob, MarkDiscussionMessagesAsReadMessageViewDTO>
    {
        public MarkDiscussionMessagesAsReadNotificationJobScheduler(IExternalNotificationServiceProvider externalNotificationServiceProvider, IBroadcaster broadcaster, ILogger<MarkDiscussionMessagesAsReadNotificationJobScheduler> logger) : base(externalNotificationServiceProvider, broadcaster, logger)
        {
        }
    }
}
