// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class OrgUnitDTO
{
    public Guid Id { get; set; }
    /// <summary>Null for the root.</summary>
    public Guid? ParentId { get; set; }
    public string Name { get; set; }
    public string FullName { get; set; }
    public string Description { get; set; }
    public string Number { get; set; }
    /// <summary>Free text; see <c>OrgUnitType</c> for the well-known kinds.</summary>
    public string Type { get; set; }
    /// <summary>Name of an <c>OrgUnitLevel</c>; the root is "None" (also when not given).</summary>
    public string Level { get; set; }
    public string Inn { get; set; }
    public string Kpp { get; set; }
    /// <summary>State registration number (ОГРН) of a unit that is a legal entity.</summary>
    public string Ogrn { get; set; }
    public bool IsDeleted { get; set; }
    /// <summary>Staff positions that supervise the unit functionally.</summary>
    public List<Guid> SupervisorIds { get; set; } = new();
}
