namespace Demands.Core.Data.DTO;

/// <summary>
/// A task of a document that implementation slots and delegations carry out.
/// </summary>
public class ImplementationTaskDataDTO : EntityDataDTO
{
    public string Title { get; set; }
    public string Number { get; set; }
    public string Text { get; set; }
    public DateTime? Deadline { get; set; }
    public List<AttachmentDataDTO> Attachments { get; set; } = new();
}
