/*
 * The main stored document row, holding metadata columns, the full document as JSON, its state and
 * type id, correspondence and purchasing fields, plus child collections for tags, history, diff
 * snapshots, corrections and command drafts.
 */
using Demands.Core.Model;

namespace Demands.Storage.Model
{
    public class DocumentRecord : Record
    {
        public string Title { get; set; }
        public string Number { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public string DocumentJson { get; set; }
        public DocumentState State { get; set; }
        public Guid TypeId { get; set; }
        public string CorrespondenceReferenceNumber { get; set; }
        public Guid? CorrespondenceContractorId { get; set; }
        public DateTime? CorrespondenceReferenceDate { get; set; }
        public string PurchasingId { get; set; }

        public ICollection<TagRecord> Tags { get; set; }
        public ICollection<DocumentHistoryItemRecord> History { get; set; }
        public ICollection<DocumentDiffSnapshotRecord> DiffSnapshots { get; set; }
        public ICollection<DocumentCorrectionRecord> Corrections { get; set; }
        public ICollection<CommandDraftRecord> CommandDrafts { get; set; }

        public string Versions { get; set; }

        /// <summary>
        /// Starts every child collection as an empty list so items can be added without null
        /// checks, and sets Versions to the JSON text of an empty object instead of leaving it
        /// null.
        /// </summary>
        public DocumentRecord()
        {
            Tags = new List<TagRecord>();
            History = new List<DocumentHistoryItemRecord>();
            DiffSnapshots = new List<DocumentDiffSnapshotRecord>();
            Corrections = new List<DocumentCorrectionRecord>();
            CommandDrafts = new List<CommandDraftRecord>();
            Versions = "{}";
        }
    }
}
