namespace Demands.Core.Model.Organization;

/// <summary>
/// A kind of link between org structure objects (coordinator of a unit, assistant of an
/// appointment...). The types live in the org structure; the well-known ones have fixed ids.
/// </summary>
public class OrgRelationType : IEquatable<OrgRelationType>
{
    /// <summary>Employee -> org unit: coordinator (curator) of the unit.</summary>
    public static readonly Guid CoordinatorEmployeeAndOrgUnitId = new("6a0f2b4e-3c1d-4e8a-9b57-1d2c3e4f5a01");

    /// <summary>Employee -> appointment: assistant of the appointment holder.</summary>
    public static readonly Guid AssistantEmployeeAndAppointmentId = new("6a0f2b4e-3c1d-4e8a-9b57-1d2c3e4f5a02");

    /// <summary>
    /// Relation types whose employees must work in the org unit they are linked to (and not head it).
    /// </summary>
    public static readonly IReadOnlySet<Guid> AllowEmployeesOnlyFromOrgUnitIds = new HashSet<Guid>
    {
        CoordinatorEmployeeAndOrgUnitId
    };

    public OrgRelationType()
    {
    }

    public OrgRelationType(Guid id, string name, string description = null)
    {
        Id = id;
        Name = name;
        Description = description;
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }

    public bool Equals(OrgRelationType other) => other is not null && Id == other.Id;
    public override bool Equals(object obj) => Equals(obj as OrgRelationType);
    public override int GetHashCode() => Id.GetHashCode();

    public static bool operator ==(OrgRelationType left, OrgRelationType right) => Equals(left, right);
    public static bool operator !=(OrgRelationType left, OrgRelationType right) => !Equals(left, right);

    public override string ToString() => Name;
}
