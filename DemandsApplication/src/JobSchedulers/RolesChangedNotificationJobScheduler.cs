/*
 * Binds the shared notification scheduler to role-change notification jobs and their view DTO. All
 * behavior is inherited from the base class, and the constructor only passes its dependencies on.
 */
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;
using Microsoft.Extensions.Logging;

namespace Demands.Application.JobSchedulers
{
    public class RolesChangedNotificationJobScheduler : NotificationJobScheduler<RolesChangedNotificationJob, RolesChangedMessageViewDTO>
    {
        public RolesChangedNotificationJobScheduler(IExternalNotificationServiceProvider externalNotificationServiceProvider, IBroadcaster broadcaster,
            ILogger<RolesChangedNotificationJobScheduler> logger) : base(externalNotificationServiceProvider, broadcaster, logger)
        {
        }
    }
}
