using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// An employee's appointment to a staff position in an org unit for a period of time.
/// </summary>
public class Appointment : Entity
{
    private OrgUnit _operationOrgUnit;

    public Employee Employee { get; set; }
    public OrgUnit OrgUnit { get; set; }

    /// <summary>
    /// The unit the appointment actually works for. Defaults to <see cref="OrgUnit"/> when the org
    /// structure does not name a different one.
    /// </summary>
    public OrgUnit OperationOrgUnit
    {
        get => _operationOrgUnit ?? OrgUnit;
        set => _operationOrgUnit = value;
    }

    public Guid StaffPositionId { get; set; }

    /// <summary>Post as written in the staff list, e.g. "Начальник отдела кадров".</summary>
    public string PostName { get; set; }

    /// <summary>Post without the unit part, e.g. "Начальник отдела"; falls back to the post name.</summary>
    public string ShortPostName
    {
        get => string.IsNullOrWhiteSpace(_shortPostName) ? PostName : _shortPostName;
        set => _shortPostName = value;
    }
    private string _shortPostName;

    /// <summary>Main (not part-time) appointment of the employee.</summary>
    public bool IsMain { get; set; }

    /// <summary>First day of the appointment; null when unknown.</summary>
    public DateTime? From { get; set; }

    /// <summary>Last day of the appointment; null while open-ended.</summary>
    public DateTime? To { get; set; }

    /// <summary>
    /// Active today: started (or no start known) and not yet ended; both bounds are inclusive days.
    /// </summary>
    public bool IsActive => IsActiveOn(SystemTime.Today);

    public bool IsActiveOn(DateTime date)
    {
        var day = date.Date;
        return (From == null || From.Value.Date <= day) && (To == null || To.Value.Date >= day);
    }

    /// <summary>
    /// The organisation (legal entity) the appointment belongs to: the nearest unit up the tree,
    /// starting with the appointment's own unit, that is an organisation.
    /// </summary>
    public OrgUnit GetOrganization() => OrgUnit?.GetOrganization();

    /// <summary>The appointment belongs to the unit with the given id or to a unit below it.</summary>
    public bool IsInOrgUnit(Guid orgUnitId) => OrgUnit != null && OrgUnit.GetOrgUnitAndAncestors().Any(x => x.Id == orgUnitId);

    /// <summary>The appointment's unit and every unit below it.</summary>
    public List<OrgUnit> GetOrgUnitSubordinates() => OrgUnit?.GetOrgUnitAndDescendants() ?? new List<OrgUnit>();

    /// <summary>The appointment heads its own unit.</summary>
    public bool IsBoss() => OrgUnit != null && OrgUnit.BossAppointment == this;

    public override string ToString()
        => $"{Employee?.GetLastNameWithInitials()} ({PostName}{(OrgUnit == null ? "" : ", " + OrgUnit.DisplayName)})";
}
