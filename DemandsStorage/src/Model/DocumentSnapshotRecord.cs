/*
 * A document snapshot as JSON, an optional JSON delta diff, and a SHA256 byte array.
 */
namespace Demands.Storage.Model
{
    public class DocumentSnapshotRecord : Record
    {
        public string DocumentSnapshotJson { get; set; } = null!;
        public string? DeltaJsonDiff { get; set; }
        public byte[] SHA256 { get; set; } = null!;
    }
}
