namespace Demands.Core.Data.DTO;

/// <summary>
/// A full state of a document at one moment, stored as canonical JSON with a delta to the previous one.
/// </summary>
public class DocumentSnapshotDataDTO : EntityDataDTO
{
    public DocumentDataDTO DocumentSnapshot { get; set; }
}
