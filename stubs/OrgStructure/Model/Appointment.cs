// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A person holding a staff position for a period.
/// </summary>
public class Appointment : IOrgEntity
{
    internal Appointment(Organization organization, Guid id)
    {
        Organization = organization;
        Id = id;
    }

    public Guid Id { get; }

    public Organization Organization { get; }

    public Person Person { get; internal set; }

    public StaffPosition StaffPosition { get; internal set; }

    public OrgUnit OrgUnit => StaffPosition.OrgUnit;

    /// <summary>The person's main (not part-time) appointment.</summary>
    public bool IsMain { get; internal set; }

    public DateTime? From { get; internal set; }

    /// <summary>Last day of the appointment; null while it has no end.</summary>
    public DateTime? To { get; internal set; }

    /// <summary>Started (or has no start) and not yet ended, today included.</summary>
    public bool IsActive()
    {
        var today = DateTime.Today;
        return (From == null || From.Value.Date <= today) && (To == null || To.Value.Date >= today);
    }

    /// <summary>Holds the chief position of its unit.</summary>
    public bool IsChief() => StaffPosition.IsChief;

    /// <summary>Heads a unit of the top level (<see cref="OrgUnitLevel.Top"/>) or the root of the organisation.</summary>
    public bool IsTopManager() =>
        StaffPosition.IsChief && (OrgUnit.Level == OrgUnitLevel.Top || OrgUnit.ParentOrgUnit == null);

    public override string ToString() => $"{Person} - {StaffPosition}";
}
