// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A unit of the organisation tree (the organisation itself, administrations, departments, groups).
/// </summary>
public class OrgUnit : IOrgEntity
{
    internal readonly List<OrgUnit> Children = new();
    internal readonly List<StaffPosition> Positions = new();
    internal readonly List<StaffPosition> Supervisors = new();

    internal OrgUnit(Organization organization, Guid id)
    {
        Organization = organization;
        Id = id;
    }

    public Guid Id { get; }

    public Organization Organization { get; }

    public string Name { get; internal set; }

    public string FullName { get; internal set; }

    /// <summary>Description of the unit (the service's field name is kept as it is spelled there).</summary>
    public string Desription { get; internal set; }

    /// <summary>Number of the unit as text (for example "12" or "12а"); null when it has none.</summary>
    public string Number { get; internal set; }

    /// <summary>Kind of the unit as text, see <see cref="OrgUnitType"/>.</summary>
    public string Type { get; internal set; }

    public OrgUnitLevel Level { get; internal set; }

    public string Inn { get; internal set; }

    public string Kpp { get; internal set; }

    /// <summary>State registration number (ОГРН) of a unit that is a legal entity.</summary>
    public string Ogrn { get; internal set; }

    public bool IsDeleted { get; internal set; }

    public OrgUnit ParentOrgUnit { get; internal set; }

    public IReadOnlyList<OrgUnit> ChildOrgUnits => Children;

    public IReadOnlyList<StaffPosition> StaffPositions => Positions;

    /// <summary>The position of the unit's head, or null when the unit has no chief position.</summary>
    public StaffPosition Chief => Positions.FirstOrDefault(x => x.IsChief);

    /// <summary>All units below this one, depth first.</summary>
    public IEnumerable<OrgUnit> GetAllChildOrgUnits()
    {
        foreach (var child in Children)
        {
            yield return child;
            foreach (var descendant in child.GetAllChildOrgUnits())
                yield return descendant;
        }
    }

    /// <summary>All units above this one, from the parent up to the root.</summary>
    public IEnumerable<OrgUnit> GetAllParentOrgUnits()
    {
        for (var parent = ParentOrgUnit; parent != null; parent = parent.ParentOrgUnit)
            yield return parent;
    }

    /// <summary>
    /// The independent unit this one belongs to: the unit itself, or for a group
    /// (<see cref="OrgUnitLevel.four"/>) its nearest ancestor that is not a group.
    /// </summary>
    public OrgUnit GetHiLevelOrgUnit()
    {
        var unit = this;
        while (unit.Level == OrgUnitLevel.four && unit.ParentOrgUnit != null)
            unit = unit.ParentOrgUnit;
        return unit;
    }

    /// <summary>People appointed to the unit's own positions, each once.</summary>
    /// <param name="activeOnly">Only current appointments; otherwise past ones count too.</param>
    public IReadOnlyList<Person> GetPersons(bool activeOnly = false) =>
        Positions
            .SelectMany(x => x.AllAppointments)
            .Where(x => !activeOnly || x.IsActive())
            .Select(x => x.Person)
            .Distinct()
            .ToList();

    /// <summary>People appointed to the unit and to every unit below it, each once.</summary>
    /// <param name="activeOnly">Only current appointments; otherwise past ones count too.</param>
    public IReadOnlyList<Person> GetAllPersons(bool activeOnly = false) =>
        new[] { this }
            .Concat(GetAllChildOrgUnits())
            .SelectMany(x => x.GetPersons(activeOnly))
            .Distinct()
            .ToList();

    /// <summary>
    /// Positions that supervise the unit: <see cref="SubordinationType.Line"/> gives the chief of the
    /// nearest unit above that has one, <see cref="SubordinationType.Functional"/> the positions named as
    /// its supervisors, the other kinds both (explicit supervisors first).
    /// </summary>
    public IReadOnlyList<StaffPosition> GetSupervisors(SubordinationType subordinationType)
    {
        var line = GetAllParentOrgUnits().Select(x => x.Chief).FirstOrDefault(x => x != null);
        IEnumerable<StaffPosition> result = subordinationType switch
        {
            SubordinationType.Line => line == null ? [] : [line],
            SubordinationType.Functional => Supervisors,
            _ => line == null ? Supervisors : Supervisors.Append(line)
        };
        return result.Distinct().ToList();
    }

    /// <summary>Full (official) name of the unit; the short name when it has none.</summary>
    public string GetFullName() => string.IsNullOrWhiteSpace(FullName) ? Name : FullName;

    public override string ToString() => Name;
}
