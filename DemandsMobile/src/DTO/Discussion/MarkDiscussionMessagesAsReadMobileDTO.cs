/*
 * Lists the ids of messages in one document to mark as read; the id list starts empty, and the
 * class does not derive from MobileDTO.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Discussion
{
    public class MarkDiscussionMessagesAsReadMobileDTO
    {
        public List<Guid> MessagesIds { get; set; }

        public Guid DocumentId { get; set; }

        public MarkDiscussionMessagesAsReadMobileDTO()
        {
            MessagesIds = new List<Guid>();
        }
    }
}
