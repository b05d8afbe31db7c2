/*
 * Represents one discussion message on a document, with its sender, receivers, attachments, edit
 * and delete times, read flags and an optional quoted message.
 */
using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.OrgStructure.Employee;

namespace Demands.Mobile.DTO.Discussion
{
    public class DiscussionMessageMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string Text { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime? UpdateTime { get; set; }

        public DateTime? DeleteTime { get; set; }

        public bool IsRead { get; set; }

        public bool IsReadByMyself { get; set; }

        public Guid DocumentId { get; set; }

        public Guid ProfileId { get; set; }

        public ProfileMobileDTO SenderProfile { get; set; }

        public List<DiscussionMessageReceiverMobileDTO> Receivers { get; set; }

        public List<AttachmentMobileDTO> Attachments { get; set; }

        /// <summary>
        /// Quote has the same type as the message, so a quoted message can itself quote another and
        /// the chain can nest.
        /// </summary>
        public DiscussionMessageMobileDTO Quote { get; set; }

        /// <summary>
        /// Receivers and Attachments start as empty lists, while Quote and SenderProfile start
        /// null.
        /// </summary>
        public DiscussionMessageMobileDTO()
        {
            Receivers = new List<DiscussionMessageReceiverMobileDTO>();
            Attachments = new List<AttachmentMobileDTO>();
        }
    }
}
