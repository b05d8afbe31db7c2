/*
 * Groups the attachments of a discussion message with their creation date and sender profile, and
 * the list has no initializer, so it starts null.
 */
using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.OrgStructure.Employee;

namespace Demands.Mobile.DTO.Discussion
{
    public class DiscussionMessageAttachmentsMobileDTO : MobileDTO
    {
        public DateTime CreateDate { get; set; }

        public ProfileMobileDTO SenderProfile { get; set; }

        public List<AttachmentMobileDTO> Attachments { get; set; }
    }
}
