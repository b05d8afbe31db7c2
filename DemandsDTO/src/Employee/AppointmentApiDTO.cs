namespace Demands.DTO.Employee;

/// <summary>
/// An employee in a post of an org unit.
/// </summary>
public class AppointmentApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string PostName { get; set; }

    /// <summary>The post name with the organization where the settings show it.</summary>
    public string FullPostName { get; set; }

    public bool IsMain { get; set; }

    public EmployeeApiDTO Employee { get; set; }

    public OrgUnitApiDTO OrgUnit { get; set; }
}
