/*
 * A push message that also carries an aggregated profile id and a map from tab id to count.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO
{
    public class TabCounterChangedMobileDTO : PushMessageMobileDTO
    {
        public Guid AggregatedProfileId { get; set; }

        public Dictionary<Guid, int> TabCounters { get; set; }
    }
}
