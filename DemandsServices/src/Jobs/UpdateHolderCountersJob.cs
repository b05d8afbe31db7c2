/*
 * Accumulates, for each employee, the attention item ids to add to and remove from that employee's
 * counters. The changes are collected over many calls before the job runs.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Organization;

namespace Demands.Services.Jobs
{
    public class UpdateHolderCountersJob : Job
    {
        /// <summary>
        /// Keyed by Employee, so Employee's equality decides whether two calls update the same
        /// entry.
        /// </summary>
        public Dictionary<Employee, CounterChange> CountersChanges { get; set; } = new Dictionary<Employee, CounterChange>();

        /// <summary>
        /// Adds to the holder's existing entry or creates a new one. Ids are kept in a HashSet, so
        /// an id is stored once: Increment(h, [a, b]) followed by Increment(h, [b, c]) leaves {a,
        /// b, c}.
        /// </summary>
        public void Increment(Employee holder, IEnumerable<Guid> itemIds)
        {
            if (CountersChanges.TryGetValue(holder, out var count))
            {
                count.AttentionItemsToAdd.AddRange(itemIds);
            }
            else
            {
                CountersChanges[holder] = new CounterChange
                {
                    AttentionItemsToAdd = new HashSet<Guid>(itemIds)
                };
            }
        }

        /// <summary>
        /// An id can end up in both sets for the same holder, because nothing here cancels an add
        /// against a remove.
        /// </summary>
        public void Decrement(Employee holder, IEnumerable<Guid> itemIds)
        {
            if (CountersChanges.TryGetValue(holder, out var count))
            {
                count.AttentionItemsToRemove.AddRange(itemIds);
            }
            else
            {
                CountersChanges[holder] = new CounterChange
                {
                    AttentionItemsToRemove = new HashSet<Guid>(itemIds)
                };
            }
        }

        public class CounterChange
        {
            public HashSet<Guid> AttentionItemsToAdd { get; set; } = new HashSet<Guid>();
            public HashSet<Guid> AttentionItemsToRemove { get; set; } = new HashSet<Guid>();
        }
    }
}
