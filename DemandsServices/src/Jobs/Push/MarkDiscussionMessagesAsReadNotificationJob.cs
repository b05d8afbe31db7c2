/*
 * Push notification telling its receiver which discussion messages of a document have been read.
 * Type names the kind of notification.
 */
using System.Collections.Generic;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Discussion;

namespace Demands.Services.Jobs.Push
{
    public class MarkDiscussionMessagesAsReadNotificationJob : NotificationJob, IDocumentNotification
    {
        public override string Type => "MarkDiscussionMessagesAsRead";
        public List<DiscussionMessage> ReadMessages { get; set; }
        public Document Document { get; set; }
    }
}
