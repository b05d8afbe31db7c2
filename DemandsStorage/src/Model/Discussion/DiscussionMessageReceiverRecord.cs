using System;
using Demands.Core.Model.Discussion;

namespace Demands.Storage.Model.Discussion
{
    /// <summary>
    /// Получатель сообщения
    /// </summary>
    public class DiscussionMessageReceiverRecord : Record
    {
        /// <summary>
        /// The kind of receiver decides whether ReceiverId is filled in.
        /// </summary>
        public DiscussionMessageReceiverType Type { get; set; }
        /// <summary>
        /// При типе "документ целиком", не заполняется
        /// </summary>
        public Guid? ReceiverId { get; set; }

        /// <summary>
        /// The foreign key is the shadow column "Message_Id", so this record has no key property of
        /// its own.
        /// </summary>
        public DiscussionMessageRecord Message { get; set; }
    }
}
