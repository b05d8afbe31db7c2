namespace Demands.DTO.Employee;

/// <summary>
/// A group of employees, appointments or org units.
/// </summary>
public class OrgGroupApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }
}
