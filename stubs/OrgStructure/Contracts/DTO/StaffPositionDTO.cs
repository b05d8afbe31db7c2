// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class StaffPositionDTO
{
    public Guid Id { get; set; }
    public Guid OrgUnitId { get; set; }
    public string PostName { get; set; }
    /// <summary>Head of the unit; a chief is a manager too.</summary>
    public bool IsChief { get; set; }
    /// <summary>In the unit's management (a deputy, for example).</summary>
    public bool IsManager { get; set; }
    /// <summary>Staff positions that supervise this one functionally.</summary>
    public List<Guid> SupervisorIds { get; set; } = new();
    /// <summary>Staff positions of this position's secretaries.</summary>
    public List<Guid> SecretaryIds { get; set; } = new();
}
