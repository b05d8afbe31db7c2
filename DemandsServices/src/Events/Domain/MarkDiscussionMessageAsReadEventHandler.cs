/*
 * Turns a mark-as-read event into push notification jobs, one per profile that should hear of it,
 * and queues them on PendingJobs instead of sending them here.
 */
using System.Linq;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;

namespace Demands.Services.Events.Domain
{
    public class MarkDiscussionMessageAsReadEventHandler : GenericEventHandler<MarkDiscussionMessageAsReadEvent>
    {
        /// <summary>
        /// Resolved anew on each access, which here means once per message.
        /// </summary>
        private IDocumentMembershipService DocumentMembership => Demands.Core.Service<IDocumentMembershipService>.GetInstance();

        public override void Handle(MarkDiscussionMessageAsReadEvent e)
        {
            // Each message is paired with every profile in its author scope plus the reader. Union
            // keeps the reader only once when the reader already equals a scope profile. Grouping
            // by profile then merges the pairs. For example, messages A and B with scope {P} and
            // reader R give two jobs, P with [A, B] and R with [A, B].
            e.Messages
                .SelectMany(x => DocumentMembership.GetDiscussionMessageAuthorScope(x).Union(e.ReaderProfile).Select(p => new
                {
                    Message = x,
                    Profile = p
                }))
                .GroupBy(x => x.Profile, x => x.Message)
                .Select(x => new MarkDiscussionMessagesAsReadNotificationJob
                {
                    ReceiverProfile = x.Key,
                    ReadMessages = x.ToList(),
                    Document = e.Document
                })
                .ToList()
                .ForEach(PendingJobs.AddPushNotificationJob);
        }
    }
}
