// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A post in a unit's staff list; people hold it through appointments.
/// </summary>
public class StaffPosition : IOrgEntity
{
    internal readonly List<Appointment> AllAppointments = new();
    internal readonly List<StaffPosition> FunctionalSupervisors = new();
    internal readonly List<StaffPosition> Secretaries = new();

    internal StaffPosition(Organization organization, Guid id)
    {
        Organization = organization;
        Id = id;
    }

    public Guid Id { get; }

    public Organization Organization { get; }

    public OrgUnit OrgUnit { get; internal set; }

    public string PostName { get; internal set; }

    /// <summary>The head of its unit.</summary>
    public bool IsChief { get; internal set; }

    /// <summary>A member of the unit's management (the chief or a deputy).</summary>
    public bool IsManager { get; internal set; }

    /// <summary>The current appointment to the position (the main one first), or null when it is vacant.</summary>
    public Appointment Appointment =>
        AllAppointments.Where(x => x.IsActive()).OrderByDescending(x => x.IsMain).FirstOrDefault();

    public Person GetAppointedPerson() => Appointment?.Person;

    public OrgUnit GetHiLevelOrgUnit() => OrgUnit.GetHiLevelOrgUnit();

    /// <summary>Occupied positions of the position's secretaries.</summary>
    public IReadOnlyList<StaffPosition> GetSecretaries() =>
        Secretaries.Where(x => x.GetAppointedPerson() != null).ToList();

    /// <summary>
    /// The line supervisor: for a chief, the chief of the nearest unit above that has one; for anyone
    /// else, the chief of the own unit (or of the nearest unit above when the own unit has none).
    /// </summary>
    internal StaffPosition GetLineSupervisor()
    {
        var units = IsChief ? OrgUnit.GetAllParentOrgUnits() : new[] { OrgUnit }.Concat(OrgUnit.GetAllParentOrgUnits());
        return units.Select(x => x.Chief).FirstOrDefault(x => x != null && x != this);
    }

    /// <summary>The line supervisor followed by the functional ones.</summary>
    public IReadOnlyList<StaffPosition> GetDirectSupervisors()
    {
        var line = GetLineSupervisor();
        var result = line == null ? new List<StaffPosition>() : new List<StaffPosition> { line };
        result.AddRange(FunctionalSupervisors.Where(x => !result.Contains(x)));
        return result;
    }

    /// <summary>Every position above this one through direct supervision, nearest first.</summary>
    public IReadOnlyList<StaffPosition> GetSupervisors()
    {
        var result = new List<StaffPosition>();
        var queue = new Queue<StaffPosition>(GetDirectSupervisors());
        while (queue.Count > 0)
        {
            var next = queue.Dequeue();
            if (next == this || result.Contains(next))
                continue;
            result.Add(next);
            foreach (var supervisor in next.GetDirectSupervisors())
                queue.Enqueue(supervisor);
        }

        return result;
    }

    /// <summary>
    /// Positions directly below this one: by line, the other positions of a chief's unit and the
    /// chiefs of its child units; functionally, the positions naming this one as supervisor.
    /// </summary>
    public IReadOnlyList<StaffPosition> GetDirectSubordinates(SubordinationType subordinationType = SubordinationType.Direct)
    {
        var organization = OrgUnit.Organization;
        IEnumerable<StaffPosition> line = organization.StaffPositions.Where(x => x != this && x.GetLineSupervisor() == this);
        IEnumerable<StaffPosition> functional = organization.StaffPositions.Where(x => x.FunctionalSupervisors.Contains(this));
        var result = subordinationType switch
        {
            SubordinationType.Line => line,
            SubordinationType.Functional => functional,
            _ => line.Concat(functional)
        };
        return result.Distinct().ToList();
    }

    /// <summary>
    /// Units directly below this position: by line, the child units of the unit a chief heads;
    /// functionally, the units naming this position as supervisor.
    /// </summary>
    public IReadOnlyList<OrgUnit> GetDirectOrgUnitSubordinates(SubordinationType subordinationType = SubordinationType.Direct)
    {
        IEnumerable<OrgUnit> line = IsChief ? OrgUnit.ChildOrgUnits : [];
        IEnumerable<OrgUnit> functional = OrgUnit.Organization.OrgUnits.Where(x => x.Supervisors.Contains(this));
        var result = subordinationType switch
        {
            SubordinationType.Line => line,
            SubordinationType.Functional => functional,
            _ => line.Concat(functional)
        };
        return result.Distinct().ToList();
    }

    public override string ToString() => PostName;
}
