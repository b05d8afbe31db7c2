namespace Demands.DTO.Employee;

public class OrgUnitApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    /// <summary>The boss's last name with initials.</summary>
    public string BossName { get; set; }
}
