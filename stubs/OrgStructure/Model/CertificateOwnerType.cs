// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// Whom a digital signature certificate is issued to.
/// </summary>
public enum CertificateOwnerType
{
    Person,
    Organization
}
