/*
 * A section with id, name, tabs and two lists of tab ids for primary and secondary counters.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.User
{
    public class SectionMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public List<TabMobileDTO> Tabs { get; set; }

        public List<Guid> PrimaryCounterTabsIds { get; set; }

        public List<Guid> SecondaryCounterTabsIds { get; set; }

        /// <summary>
        /// All three lists start empty, so a new section reads as having no tabs and no counter
        /// ids.
        /// </summary>
        public SectionMobileDTO()
        {
            Tabs = new List<TabMobileDTO>();
            PrimaryCounterTabsIds = new List<Guid>();
            SecondaryCounterTabsIds = new List<Guid>();
        }
    }
}
