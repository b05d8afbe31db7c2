namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// What an org group resolves to at the moment: its employees, appointments and org units, and the
/// ids of all of them together.
/// </summary>
public class OrgGroupComposition
{
    public HashSet<Employee> Employees { get; set; } = new();
    public HashSet<Appointment> Appointments { get; set; } = new();
    public HashSet<OrgUnit> OrgUnits { get; set; } = new();

    /// <summary>Ids of every employee, appointment and org unit of the group.</summary>
    public HashSet<Guid> HoldersIds { get; set; } = new();

    public bool HasHolderId(Guid id) => HoldersIds.Contains(id);
}
