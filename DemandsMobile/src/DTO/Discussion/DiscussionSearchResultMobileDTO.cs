/*
 * Holds the discussion messages found for a profile together with a total attachments count, and
 * Messages starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Discussion
{
    public class DiscussionSearchResultMobileDTO : MobileDTO
    {
        public Guid ProfileId { get; set; }

        public int TotalAttachmentsCount { get; set; }

        public List<DiscussionMessageMobileDTO> Messages { get; set; }

        public DiscussionSearchResultMobileDTO()
        {
            Messages = new List<DiscussionMessageMobileDTO>();
        }
    }
}
