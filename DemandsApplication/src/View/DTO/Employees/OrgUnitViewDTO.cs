/*
 * An org unit with its names and boss name; HiLevelOrgUnit nests the same type, so units can chain
 * upward.
 */
namespace Demands.Application.View.DTO.Employees;

public class OrgUnitViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Name { get; set; }

	public string ShortName { get; set; }

	public string FullName { get; set; }

	public string BossName { get; set; }

	public OrgUnitViewDTO HiLevelOrgUnit { get; set; }
}
