/*
 * Holds search parameters for a document's discussion: an optional term and profile, plus Skip and
 * Count integers that default to zero.
 */
using System;

namespace Demands.Mobile.DTO.Discussion
{
    public class DiscussionSearchOptionsMobileDTO : MobileDTO
    {
        public string? Term { get; set; }

        public int Count { get; set; }

        public int Skip { get; set; }

        public Guid DocumentId { get; set; }

        public Guid? ProfileId { get; set; }
    }
}
