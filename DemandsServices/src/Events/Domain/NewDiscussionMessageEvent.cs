/*
 * Event data for a newly posted discussion message together with the details of its document.
 */
using Demands.Core.Model;
using Demands.Core.Model.Discussion;

namespace Demands.Services.Events.Domain
{
    public class NewDiscussionMessageEvent : IDomainEvent
    {
        public DiscussionMessage Message { get; set; }
        public DocumentDetails DocumentDetails { get; set; }
    }
}
