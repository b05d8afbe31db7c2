/*
 * Same shape as the per-document notification setting, but keyed by a document type id instead of
 * a document id.
 */
using System;
using Demands.Application.View.DTO;

namespace Demands.Application.View.DTO.Command
{
	public class SetDocumentTypeDiscussionNotificationsCommandViewDTO : CommandViewDTO
	{
		public Guid DocumentTypeId { get; set; }
	    
		public EnumValueViewDTO[] AllNotificationBehaviors { get; set; }

		public EnumValueViewDTO NotificationBehavior { get; set; }
	}
}
