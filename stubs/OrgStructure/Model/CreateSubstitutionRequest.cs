// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public class CreateSubstitutionRequest
{
    public Guid SubstitutionId { get; set; }

    /// <summary>The substitute.</summary>
    public Guid PersonId { get; set; }

    /// <summary>The appointment of the absent person.</summary>
    public Guid AppointmentId { get; set; }

    public DateTime From { get; set; }

    public DateTime To { get; set; }

    public string OrderNumber { get; set; }

    public string Reason { get; set; }

    public Guid? CreatorPersonId { get; set; }

    public Guid? BatchId { get; set; }

    public bool CanAccessSecurityClassificationDocuments { get; set; }
}
