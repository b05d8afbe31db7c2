// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class ProcurationDTO
{
    public Guid Id { get; set; }
    public string Number { get; set; }
    public string InternalNumber { get; set; }
    public DateTime IssueDate { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public DateTime? DeactivationTime { get; set; }
    public Guid? ProofFileId { get; set; }
    public Guid? GranterSignatureFileId { get; set; }
    public Guid GranterOrganizationId { get; set; }
    public Guid GranterId { get; set; }
    public Guid ProxyId { get; set; }
    public List<ProcurationAuthorityDTO> Authorities { get; set; } = new();
    public List<Guid> AccessListIds { get; set; } = new();
}
