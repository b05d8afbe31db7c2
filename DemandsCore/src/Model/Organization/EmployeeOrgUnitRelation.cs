namespace Demands.Core.Model.Organization;

/// <summary>
/// An employee in a role for an org unit (coordinator, representative, role editor...).
/// </summary>
public class EmployeeOrgUnitRelation : OrgRelation<Employee, OrgUnit>
{
    public Employee Employee
    {
        get => Principle;
        set => Principle = value;
    }

    public OrgUnit OrgUnit
    {
        get => Dependent;
        set => Dependent = value;
    }

    /// <summary>The employee's appointment in that unit, when he works there.</summary>
    public Appointment EmployeeAppointmentInOrgUnit { get; set; }
}
