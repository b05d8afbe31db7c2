/*
 * Event data naming the discussion messages that have been read, the document they belong to and
 * the reader's profile.
 */
using System.Collections.Generic;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Events.Domain
{
    public class MarkDiscussionMessageAsReadEvent : IDomainEvent
    {
        public List<DiscussionMessage> Messages { get; set; }
        public Document Document { get; set; }
        public Profile ReaderProfile { get; set; }

        public MarkDiscussionMessageAsReadEvent()
        {
            // Messages starts as an empty list, so handlers can enumerate it even when no messages
            // are added.
            Messages = new List<DiscussionMessage>();
        }
    }
}
