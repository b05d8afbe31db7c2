// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class RelationTypeDTO
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
