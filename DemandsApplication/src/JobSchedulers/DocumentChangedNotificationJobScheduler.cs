/*
 * Binds the generic notification scheduler to document-changed jobs and their message view type.
 * The notification provider, broadcaster and logger are passed straight to the base class.
 */
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;
using Microsoft.Extensions.Logging;

namespace Demands.Application.JobSchedulers;

public class DocumentChangedNotificationJobScheduler : NotificationJobScheduler<DocumentChangedNotificationJob, DocumentChangedMessageViewDTO>
{
	public DocumentChangedNotificationJobScheduler(IExternalNotificationServiceProvider externalNotificationServiceProvider,
		IBroadcaster broadcaster,
		ILogger<DocumentChangedNotificationJobScheduler> logger)
		: base(externalNotificationServiceProvider, broadcaster, logger)
	{
	}
}
