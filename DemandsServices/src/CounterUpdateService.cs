/*
 * Queues counter-update jobs on PendingJobs when documents, discussions, tags or profile history
 * items change. Document updates come in pairs: OnBeforeUpdateDocument records a snapshot per
 * document Id and counts nested calls. Each before-call needs a matching OnAfterUpdateDocument.
 * Only the outermost after-call queues a job, and it compares the first snapshot with the final
 * state. The other events queue their job straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services.Jobs;
using Demands.Services.Public;

namespace Demands.Services
{
    public class CounterUpdateService : BaseService, ICounterUpdateService
    {
        /// <summary>
        /// The list lives in the business-transaction context under a fixed key, so every call
        /// within one transaction sees the same list.
        /// </summary>
        private static List<DocumentUpdateCounting> DocumentUpdateCountings
        {
            get { return BussinessTransactionContext.GetOrAdd("SearchQueryCounterUpdateService_DocumentUpdateCountings", new List<DocumentUpdateCounting>()); }
        }


        public void OnBeforeUpdateDocument(DocumentDataDTO document)
        {
            // There is at most one entry per document Id; a nested before-call only raises the
            // count and keeps the earliest snapshot. Example: before, before, after, after gives
            // counts 1, 2, 1, 0, and a job is queued at the final after.
            var counting = DocumentUpdateCountings.SingleOrDefault(x => x.BeforeUpdateDocument.Id == document.Id);
            if (counting == null)
            {
                counting = new DocumentUpdateCounting()
                {
                    BeforeUpdateDocument = document,
                    NestingCount = 1
                };
                DocumentUpdateCountings.Add(counting);
                return;
            }

            counting.NestingCount++;
        }



        public void OnNewDocument(DocumentDataDTO document)
        {
            PendingJobs.Add(new UpdateTabsCountersJob(document));
        }

        public void OnAfterUpdateDocument(DocumentDataDTO document)
        {
            var allBeforeUpdateCountingsExceptThis = DocumentUpdateCountings;
            // Single throws if no before-call was recorded for this Id.
            var countingBeforeUpdateThis = allBeforeUpdateCountingsExceptThis.Single(x => x.BeforeUpdateDocument.Id == document.Id);
            countingBeforeUpdateThis.NestingCount--;

            if (countingBeforeUpdateThis.NestingCount == 0)
            {
                allBeforeUpdateCountingsExceptThis.Remove(countingBeforeUpdateThis);

                // The entry is removed even when nothing is queued; a document that was a draft
                // before and after the update needs no counter refresh.
                if (countingBeforeUpdateThis.BeforeUpdateDocument.State == DocumentState.Draft && document.State == DocumentState.Draft)
                {
                    return;
                }
                PendingJobs.Add(new UpdateTabsCountersJob(document.Id, countingBeforeUpdateThis.BeforeUpdateDocument, document));
            }
        }

        public void OnDiscussionChanged(Guid documentId, IEnumerable<DiscussionMessageInfoDataDTO> beforeUpdate, IEnumerable<DiscussionMessageInfoDataDTO> afterUpdate)
        {
            PendingJobs.Add(new UpdateTabsCountersJob(documentId, beforeUpdate, afterUpdate));
        }

        public void OnTagsChanged(Guid documentId, IEnumerable<TagDataDTO> beforeUpdate, IEnumerable<TagDataDTO> afterUpdate)
        {
            PendingJobs.Add(new UpdateTabsCountersJob(documentId, beforeUpdate, afterUpdate));
        }

        public void OnNewProfileHistoryItem(ProfileHistoryItem historyItem)
        {
            // Only items explicitly marked unread raise the receiver's counter; a null or true
            // IsRead queues nothing.
            if (historyItem.IsRead.HasValue)
            {
                if (!historyItem.IsRead.Value)
                {
                    var job = new UpdateHolderCountersJob();
                    job.Increment(historyItem.Receiver.RealEmployee, [historyItem.Id]);
                    PendingJobs.Add(job);
                }
            }
        }

        public void OnReadProfileHistoryItems(Employee receiverEmployee, IEnumerable<Guid> itemIds)
        {
            // Materialised once so the emptiness check and the job read the same items; an empty
            // set queues no job.
            itemIds = itemIds.ToList();
            if (itemIds.IsEmpty())
            {
                return;
            }
            var job = new UpdateHolderCountersJob();
            job.Decrement(receiverEmployee, itemIds);
            PendingJobs.Add(job);
        }


        private class DocumentUpdateCounting
        {
            public DocumentDataDTO BeforeUpdateDocument { get; set; }
            public int NestingCount { get; set; }
        }
    }
}
