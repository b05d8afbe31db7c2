/*
 * A granter's rule listing appointment, org unit and org group ids; each list starts empty.
 */
namespace Demands.Core.Data.DTO;

public class ImplementationDelegationRuleDataDTO : EntityDataDTO
{
    public Guid GranterId { get; set; }
    public List<Guid> AppointmentsIds { get; set; } = new();
    public List<Guid> OrgUnitsIds { get; set; } = new();
    public List<Guid> OrgGroupsIds { get; set; } = new();
}
