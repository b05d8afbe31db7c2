// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
using OrgStructure.Contracts.DTO;

namespace OrgStructure.Model;

/// <summary>
/// A power of attorney: the granter lets the proxy act for the granter's organisation.
/// </summary>
public class Procuration : IOrgEntity
{
    internal Procuration(Organization organization, Guid id)
    {
        Organization = organization;
        Id = id;
    }

    public Guid Id { get; }

    public Organization Organization { get; }

    public string Number { get; internal set; }

    public string InternalNumber { get; internal set; }

    public DateTime IssueDate { get; internal set; }

    public DateTime? ExpirationDate { get; internal set; }

    public Guid? ProofFileId { get; internal set; }

    public Guid? GranterSignatureFileId { get; internal set; }

    public OrgUnit GranterOrganization { get; internal set; }

    public Person Granter { get; internal set; }

    public Person Proxy { get; internal set; }

    public IReadOnlyList<ProcurationAuthorityDTO> Authorities { get; internal set; } = [];

    /// <summary>People given access to the procuration when it was created.</summary>
    public IReadOnlyList<Person> AccessList { get; internal set; } = [];

    /// <summary>When it was deactivated; null while active.</summary>
    public DateTime? DeactivationTime { get; internal set; }

    public override string ToString() => Number;
}
