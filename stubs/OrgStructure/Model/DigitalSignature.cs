// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A digital signature certificate registered for a person.
/// </summary>
public class DigitalSignature
{
    public Guid Id { get; init; }

    public Person Person { get; init; }

    public string SerialNumber { get; init; }

    public DateTime? ValidFromDate { get; init; }

    public DateTime? ValidToDate { get; init; }

    public CertificateOwnerType CertificateOwner { get; init; }

    /// <summary>The organisation the certificate is issued to, for an organisation's certificate.</summary>
    public OrgUnit Organization { get; init; }
}
