namespace Demands.Core.Data.DTO;

public class AttachmentDataDTO : EntityDataDTO
{
    public string FileName { get; set; }
    /// <summary>Legacy: older documents carry the name and extension apart; FileName is built from them when empty.</summary>
    public string Name { get; set; }
    public string Extension { get; set; }
    public long FileSize { get; set; }
    public byte[] Hash { get; set; }
    public List<AttachmentDataDTO> NestedAttachments { get; set; } = new();
}
