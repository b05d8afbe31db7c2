/*
 * A versioned, timestamped JSON diff snapshot belonging to one document through DocumentId and
 * Document.
 */
namespace Demands.Storage.Model
{
    public class DocumentDiffSnapshotRecord : Record
    {
        public string ValueJson { get; set; }
        public DateTime Time { get; set; }
        public int Version { get; set; }

        public Guid DocumentId { get; set; }
        public DocumentRecord Document { get; set; }
    }
}
