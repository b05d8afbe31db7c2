/*
 * Describes one document change for recounting tabs. The constructor chosen sets one of four
 * shapes: a new document, before/after document data, before/after tags, or before/after
 * discussion messages. Only the chosen shape's properties are set and the rest stay null, so a
 * consumer must check which pair is filled. DocumentId is set in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Data.DTO;

namespace Demands.Services.Jobs
{
    public class UpdateTabsCountersJob : Job
    {
        public Guid DocumentId { get; }
        public DocumentDataDTO NewDocument { get; }
        public DocumentDataDTO BeforeUpdateDocument { get; }
        public DocumentDataDTO AfterUpdateDocument { get; }
        public IReadOnlyList<TagDataDTO> BeforeUpdateTags { get; }
        public IReadOnlyList<TagDataDTO> AfterUpdateTags { get; }
        public IReadOnlyList<DiscussionMessageInfoDataDTO> BeforeUpdateDiscussion { get; }
        public IReadOnlyList<DiscussionMessageInfoDataDTO> AfterUpdateDiscussion { get; }

        public UpdateTabsCountersJob(DocumentDataDTO newDocument)
        {
            // The id comes from the new document itself, so a null argument throws here.
            DocumentId = newDocument.Id;
            NewDocument = newDocument;
        }

        public UpdateTabsCountersJob(Guid documentId, DocumentDataDTO beforeUpdate, DocumentDataDTO afterUpdate)
        {
            DocumentId = documentId;
            BeforeUpdateDocument = beforeUpdate;
            AfterUpdateDocument = afterUpdate;
        }

        public UpdateTabsCountersJob(Guid documentId, IEnumerable<TagDataDTO> beforeUpdate, IEnumerable<TagDataDTO> afterUpdate)
        {
            DocumentId = documentId;
            // ToList copies the sequences, so later changes to the sources do not affect the job.
            BeforeUpdateTags = beforeUpdate.ToList();
            AfterUpdateTags = afterUpdate.ToList();
        }

        public UpdateTabsCountersJob(Guid documentId, IEnumerable<DiscussionMessageInfoDataDTO> beforeUpdate, IEnumerable<DiscussionMessageInfoDataDTO> afterUpdate)
        {
            DocumentId = documentId;
            BeforeUpdateDiscussion = beforeUpdate.ToList();
            AfterUpdateDiscussion = afterUpdate.ToList();
        }
    }
}
