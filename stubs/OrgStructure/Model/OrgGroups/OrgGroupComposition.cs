// Stands in for OrgStructure (OrgStructure.Model.OrgGroups), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model.OrgGroups;

/// <summary>
/// The objects a set of group components selects, by id.
/// </summary>
public class OrgGroupComposition
{
    public IReadOnlyDictionary<Guid, Person> People { get; init; }

    public IReadOnlyDictionary<Guid, OrgUnit> OrgUnits { get; init; }

    public IReadOnlyDictionary<Guid, Appointment> Appointments { get; init; }
}
