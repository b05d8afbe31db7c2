// Stands in for OrgStructure (OrgStructure.Search), the client library of the org-structure service, which no package registry serves.
using OrgStructure.Model;
using OrgStructure.Model.OrgGroups;

namespace OrgStructure.Search;

/// <summary>
/// One document of the search view: a unit, a person, a current appointment or an org group.
/// </summary>
internal sealed class OrgSearchDocument
{
    private OrgSearchDocument(Guid id, OrgStructureItem item)
    {
        Id = id;
        Item = item;
    }

    public Guid Id { get; }
    public OrgStructureItem Item { get; }
    public OrgUnit OrgUnit { get; private init; }
    public Person Person { get; private init; }
    public Appointment Appointment { get; private init; }

    public static OrgSearchDocument Of(OrgUnit orgUnit) => new(orgUnit.Id, OrgStructureItem.OrgUnit) { OrgUnit = orgUnit };

    public static OrgSearchDocument Of(Person person) => new(person.Id, OrgStructureItem.Person) { Person = person };

    public static OrgSearchDocument Of(Appointment appointment) =>
        new(appointment.Id, OrgStructureItem.Appointment) { Appointment = appointment };

    public static OrgSearchDocument Of(OrgGroup orgGroup) => new(orgGroup.Id, OrgStructureItem.OrgGroup);

    /// <summary>The organisation (legal entity) a unit belongs to: the nearest unit of that type, else the root.</summary>
    public static OrgUnit GetOrganizationUnit(OrgUnit orgUnit) =>
        new[] { orgUnit }.Concat(orgUnit.GetAllParentOrgUnits())
            .FirstOrDefault(x => x.Type == OrgUnitType.Organization || x.Level == OrgUnitLevel.Enterprise)
        ?? new[] { orgUnit }.Concat(orgUnit.GetAllParentOrgUnits()).Last();

    /// <summary>The units of the current appointments of a person.</summary>
    public static IEnumerable<OrgUnit> GetOrgUnits(Person person) =>
        person.GetActiveAppointments().Select(x => x.OrgUnit).Distinct();

    public static IEnumerable<OrgUnit> WithAncestors(OrgUnit orgUnit) =>
        new[] { orgUnit }.Concat(orgUnit.GetAllParentOrgUnits());
}
