// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class EmployeeContractDTO
{
    public Guid Id { get; set; }
    public string ExternalId { get; set; }
}
