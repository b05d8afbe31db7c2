// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public class AddDigitalSignatureRequest
{
    public Guid Id { get; set; }

    public Person Person { get; set; }

    public string SerialNumber { get; set; }

    public DateTime? ValidFromDate { get; set; }

    public DateTime? ValidToDate { get; set; }

    public CertificateOwnerType CertificateOwner { get; set; }

    public OrgUnit Organization { get; set; }
}
