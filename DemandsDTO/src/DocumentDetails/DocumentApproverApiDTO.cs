namespace Demands.DTO.DocumentDetails;

/// <summary>
/// An approver chosen for a document.
/// </summary>
public class DocumentApproverApiDTO : ApiDTO
{
    public Guid? AppointmentId { get; set; }

    public string Purpose { get; set; }

    public int Order { get; set; }
}
