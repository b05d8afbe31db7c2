/*
 * An org unit by its id, its name and its boss's name.
 */
namespace Demands.Core.Data.DTO;

public class OrgUnitDataDTO : EntityDataDTO
{
    public string Name { get; set; }
    public string BossName { get; set; }
}
