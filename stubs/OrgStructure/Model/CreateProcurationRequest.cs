// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
using OrgStructure.Contracts.DTO;

namespace OrgStructure.Model;

public class CreateProcurationRequest
{
    public Guid Id { get; set; }

    public string Number { get; set; }

    public string InternalNumber { get; set; }

    public DateTime IssueDate { get; set; }

    public DateTime? ExpirationDate { get; set; }

    public Guid? ProofFileId { get; set; }

    public Guid? GranterSignatureFileId { get; set; }

    public OrgUnit GranterOrganization { get; set; }

    public Person Granter { get; set; }

    public Person Proxy { get; set; }

    public ProcurationAuthorityDTO[] Authorities { get; set; } = [];

    public Person[] AccessList { get; set; } = [];
}
