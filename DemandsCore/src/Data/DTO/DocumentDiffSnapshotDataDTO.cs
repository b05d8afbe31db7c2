namespace Demands.Core.Data.DTO;

/// <summary>
/// A numbered earlier version of a document, kept with the attachments it held.
/// </summary>
public class DocumentDiffSnapshotDataDTO : EntityDataDTO
{
    public DateTime Time { get; set; }
    public int Version { get; set; }
    public string Text { get; set; }
    public DateTime? Deadline { get; set; }
    public List<AttachmentDataDTO> Attachments { get; set; } = new();
}
