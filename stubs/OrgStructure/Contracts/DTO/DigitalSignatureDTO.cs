// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class DigitalSignatureDTO
{
    public Guid Id { get; set; }
    public string SerialNumber { get; set; }
    public DateTime? ValidFromDate { get; set; }
    public DateTime? ValidToDate { get; set; }
    /// <summary>"Person" (when not given) or "Organization".</summary>
    public string CertificateOwner { get; set; }
    public Guid? OrganizationId { get; set; }
}
