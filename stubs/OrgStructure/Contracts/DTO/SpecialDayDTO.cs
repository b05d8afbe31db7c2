// Stands in for OrgStructure (OrgStructure.Contracts.DTO), the wire contracts of the org-structure service, which no package registry serves.
namespace OrgStructure.Contracts.DTO;

public class SpecialDayDTO
{
    public DateTime Date { get; set; }
    /// <summary>Name of a <c>DayType</c>.</summary>
    public string DayType { get; set; }
    public DateTime? MovedFromDate { get; set; }
}
