namespace Demands.DTO.DocumentDetails;

/// <summary>
/// An implementor chosen for a document, with the task it gets.
/// </summary>
public class DocumentImplementationApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public Guid? AppointmentId { get; set; }

    public string Purpose { get; set; }

    public DateTime? Deadline { get; set; }

    public List<Guid> ControllersAppointmentIds { get; set; } = new();

    public string Number { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public List<AttachmentApiDTO> Attachments { get; set; } = new();
}
