// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class SubstitutionDTO
{
    public Guid Id { get; set; }
    /// <summary>The appointment of the absent person.</summary>
    public Guid AppointmentId { get; set; }
    /// <summary>The substitute.</summary>
    public Guid PersonId { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public string Reason { get; set; }
    public string OrderNumber { get; set; }
    public Guid? CreatorPersonId { get; set; }
    public Guid? BatchId { get; set; }
    public bool CanAccessSecurityClassificationDocuments { get; set; }
}
