/*
 * Command input for one document's discussion notification setting: the list of all notification
 * behaviors and the one selected, as enum view values.
 */
using System;
using Demands.Application.View.DTO;

namespace Demands.Application.View.DTO.Command
{
    public class SetDocumentDiscussionNotificationsCommandViewDTO : CommandViewDTO
    {
        public Guid DocumentId { get; set; }
	    
        public EnumValueViewDTO[] AllNotificationBehaviors { get; set; }

        public EnumValueViewDTO NotificationBehavior { get; set; }
    }
}
