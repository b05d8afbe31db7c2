/*
 * Push notification about a new message in a document's discussion, carrying the message, a
 * profile history item and the document.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Discussion;

namespace Demands.Services.Jobs.Push
{
    public class NewMessageInDiscussionNotificationJob : NotificationJob, IDocumentNotification
    {
        public override string Type => "NewDiscussionMessage";
        public DiscussionMessage Message { get; set; }
        public ProfileHistoryItem ProfileHistoryItem { get; set; }
        public Document Document { get; set; }
    }
}
