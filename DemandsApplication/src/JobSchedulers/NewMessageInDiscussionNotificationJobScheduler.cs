/*
 * Schedules notifications about a new discussion message, enriching each message DTO with actions
 * specific to the receiver and adding a document-changed push. The base scheduling calls the
 * overridden conversion, so the push and every external notification carry the same attachment
 * queries and edit and delete drafts. Once the base has queued its jobs, one more medium-priority
 * push is queued with the document-changed DTO built from the same job.
 */
using Demands.Application.View;
using Demands.Application.View.CommandHandlers.Discussion;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Push;
using Demands.Application.View.QueryHandlers.Discussion;
using Demands.Core.Data.API;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Microsoft.Extensions.Logging;

namespace Demands.Application.JobSchedulers
{
	public class NewMessageInDiscussionNotificationJobScheduler :
		NotificationJobScheduler<NewMessageInDiscussionNotificationJob, NewMessageInDiscussionMessageViewDTO>
	{
		private readonly DownloadDiscussionAttachmentQueryViewHandler _downloadDiscussionAttachmentQueryHandler;
		private readonly DeleteDiscussionMessageCommandViewHandler _deleteDiscussionMessageCommandViewHandler;
		private readonly EditDiscussionMessageCommandViewHandler _editDiscussionMessageCommandViewHandler;

		/// <summary>
		/// Starts from the base conversion, then fills in the download queries and the edit and
		/// delete drafts for job.ReceiverProfile. What the receiver is offered therefore depends on
		/// that profile.
		/// </summary>
		protected override NewMessageInDiscussionMessageViewDTO ToMessageViewDTO(NewMessageInDiscussionNotificationJob job)
		{
			var messageDTO = base.ToMessageViewDTO(job);
			messageDTO.Message.DownloadAttachmentQueries =
				job.Message.GetDownloadAttachmentQueriesViewDTO(_downloadDiscussionAttachmentQueryHandler, job.Document, job.ReceiverProfile);

			messageDTO.Message.EditDiscussionMessageCommand =
				_editDiscussionMessageCommandViewHandler.GetDraft(job.Message, job.ReceiverProfile);

			messageDTO.Message.DeleteDiscussionMessageCommand =
				_deleteDiscussionMessageCommandViewHandler.GetDraft(job.Message, job.ReceiverProfile);
			
			return messageDTO;
		}

		protected override void Schedule(NewMessageInDiscussionNotificationJob job)
		{
			// With the external flag set and two external services, one job yields four queued
			// jobs: the message push, two external notifications and the document-changed push.
			base.Schedule(job);
			var documentChangedDTO = job.ToDocumentChangedViewDTO();
			JobStorage.ScheduleJob(() => this.ExecutePush(documentChangedDTO), Core.Data.DTO.Changes.JobPriority.Medium);
		}

		public NewMessageInDiscussionNotificationJobScheduler(
			IExternalNotificationServiceProvider externalNotificationServiceProvider,
			IBroadcaster broadcaster,
			ILogger<NewMessageInDiscussionNotificationJobScheduler> logger,
			DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler,
			DeleteDiscussionMessageCommandViewHandler deleteDiscussionMessageCommandViewHandler,
			EditDiscussionMessageCommandViewHandler editDiscussionMessageCommandViewHandler
		) : base(externalNotificationServiceProvider, broadcaster, logger)
		{
			_downloadDiscussionAttachmentQueryHandler = downloadDiscussionAttachmentQueryHandler;
			_deleteDiscussionMessageCommandViewHandler = deleteDiscussionMessageCommandViewHandler;
			_editDiscussionMessageCommandViewHandler = editDiscussionMessageCommandViewHandler;
		}
	}
}
