// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// An absence of a person; both ends are inclusive.
/// </summary>
public class Vacation
{
    public DateTime? From { get; init; }

    public DateTime? To { get; init; }

    public VacationState State { get; init; }
}
