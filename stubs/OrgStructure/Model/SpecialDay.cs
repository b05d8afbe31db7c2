// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A calendar day whose type differs from the usual week (a holiday, a moved working day...).
/// </summary>
public class SpecialDay
{
    public DayType DayType { get; init; }

    /// <summary>For a day moved from another date, that date.</summary>
    public DateTime? MovedFromDate { get; init; }
}
