namespace Demands.Core.Model.Organization;

/// <summary>
/// A unit of the org structure (organisation, department, group...). Instances are built from the
/// org structure and linked to their parent and children.
/// </summary>
public class OrgUnit : Entity
{
    private string _displayName;

    /// <summary>Name as written in the org structure.</summary>
    public string Name { get; set; }

    /// <summary>Name shown to users; falls back to <see cref="Name"/>.</summary>
    public string DisplayName
    {
        get => string.IsNullOrWhiteSpace(_displayName) ? Name : _displayName;
        set => _displayName = value;
    }

    /// <summary>Full (unabbreviated) name of the unit, when the org structure has one.</summary>
    public string Description { get; set; }

    /// <summary>Unit type as written in the org structure, e.g. "Отдел", "Директорат".</summary>
    public string Type { get; set; }

    public OrgUnitLevel Level { get; set; }

    /// <summary>Number of the unit as written in the org structure (digits, sometimes with a letter: "12а").</summary>
    public string Number { get; set; }

    /// <summary>Tax number; set for units that are legal entities.</summary>
    public string Inn { get; set; }
    public string Kpp { get; set; }

    /// <summary>State registration number (ОГРН); set for units that are legal entities.</summary>
    public string Ogrn { get; set; }

    public bool IsDeleted { get; set; }

    /// <summary>The unit is in use: not deleted from the org structure.</summary>
    public bool IsActive => !IsDeleted;

    /// <summary>Parent unit; null for the root.</summary>
    public OrgUnit HiLevelOrgUnit { get; set; }

    public List<OrgUnit> ChildOrgUnits { get; set; } = new();

    /// <summary>Appointment of the unit's head; null when the post is vacant or absent.</summary>
    public Appointment BossAppointment { get; set; }

    public List<WorkSchedule> WorkSchedules { get; set; } = new();

    /// <summary>Procurations granted on behalf of this organisation.</summary>
    public List<Procuration> Procurations { get; set; } = new();

    public bool HasBoss => BossAppointment != null;

    /// <summary>Head of the unit; null when there is none.</summary>
    public Employee Boss => BossAppointment?.Employee;

    /// <summary>A legal entity: has its own tax number or is an enterprise-level unit.</summary>
    public bool IsOrganization => !string.IsNullOrWhiteSpace(Inn) || Level == OrgUnitLevel.Enterprise;

    /// <summary>The unit has a full name besides its short one.</summary>
    public bool HasFullName() => !string.IsNullOrWhiteSpace(Description);

    /// <summary>Full name when the unit has one, otherwise the display name.</summary>
    public string GetFullName() => HasFullName() ? Description : DisplayName;

    /// <summary>Display name followed by the organisation's, when the unit is not the organisation.</summary>
    public string FullDisplayName
    {
        get
        {
            var organization = GetOrganization();
            return organization == null || organization == this || organization.Level == OrgUnitLevel.None
                ? DisplayName
                : $"{DisplayName}, {organization.DisplayName}";
        }
    }

    /// <summary>Parents from the nearest up to the root.</summary>
    public List<OrgUnit> GetAncestors()
    {
        var result = new List<OrgUnit>();
        var visited = new HashSet<OrgUnit> { this };
        for (var unit = HiLevelOrgUnit; unit != null && visited.Add(unit); unit = unit.HiLevelOrgUnit)
            result.Add(unit);
        return result;
    }

    /// <summary>This unit followed by its parents up to the root.</summary>
    public List<OrgUnit> GetOrgUnitAndAncestors() => GetAncestors().Prepend(this).ToList();

    /// <summary>This unit followed by every unit below it, depth first.</summary>
    public List<OrgUnit> GetOrgUnitAndDescendants()
    {
        var result = new List<OrgUnit> { this };
        var stack = new Stack<OrgUnit>(ChildOrgUnits);
        var visited = new HashSet<OrgUnit> { this };
        while (stack.Count > 0)
        {
            var unit = stack.Pop();
            if (!visited.Add(unit))
                continue;
            result.Add(unit);
            foreach (var child in unit.ChildOrgUnits)
                stack.Push(child);
        }
        return result;
    }

    /// <summary>
    /// The organisation this unit belongs to: the nearest legal entity up the tree (the unit itself
    /// included), or the root when no unit up the tree is one.
    /// </summary>
    public OrgUnit GetOrganization()
    {
        var chain = GetOrgUnitAndAncestors();
        return chain.FirstOrDefault(x => x.IsOrganization) ?? chain.LastOrDefault();
    }

    public override string ToString() => DisplayName;
}
