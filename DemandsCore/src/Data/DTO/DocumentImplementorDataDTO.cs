namespace Demands.Core.Data.DTO;

/// <summary>
/// An implementor named in a document blueprint or an edit command.
/// </summary>
public class DocumentImplementorDataDTO : EntityDataDTO
{
    public Guid? AppointmentId { get; set; }
    public string Purpose { get; set; }
    public DateTime? Deadline { get; set; }
    public List<Guid> ControllersIds { get; set; } = new();
    public Guid? VerifierId { get; set; }
    public Guid? VerifierResponsibleId { get; set; }
    public Guid? TaskId { get; set; }
    /// <summary>Legacy: an implementor with its own title, text, number and attachments gets a new task built of them.</summary>
    public string Title { get; set; }
    public string Text { get; set; }
    public string Number { get; set; }
    public List<AttachmentDataDTO> Attachments { get; set; } = new();
}
