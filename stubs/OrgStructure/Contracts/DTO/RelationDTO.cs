// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class RelationDTO
{
    public Guid Id { get; set; }
    public Guid TypeId { get; set; }
    /// <summary>Id of a person, unit, staff position, appointment or procuration.</summary>
    public Guid PrincipalId { get; set; }
    /// <summary>Id of a person, unit, staff position, appointment or procuration.</summary>
    public Guid DependentId { get; set; }
    /// <summary>Values of the extra properties of a registered relation class, by property name.</summary>
    public Dictionary<string, System.Text.Json.JsonElement> Properties { get; set; } = new();
}
