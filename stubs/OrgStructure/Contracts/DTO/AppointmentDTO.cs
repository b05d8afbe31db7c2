// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class AppointmentDTO
{
    public Guid Id { get; set; }
    public Guid PersonId { get; set; }
    public Guid StaffPositionId { get; set; }
    public bool IsMain { get; set; }
    public DateTime? From { get; set; }
    /// <summary>Last day; null while the appointment has no end.</summary>
    public DateTime? To { get; set; }
}
