// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class VacationDTO
{
    public DateTime? From { get; set; }
    public DateTime? To { get; set; }
    /// <summary>Name of a <c>VacationState</c>; "Approved" when not given.</summary>
    public string State { get; set; }
}
