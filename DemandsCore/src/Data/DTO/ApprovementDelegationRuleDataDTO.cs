/*
 * Stored rule pairing the granter's appointment id with another appointment id.
 */
namespace Demands.Core.Data.DTO;

public class ApprovementDelegationRuleDataDTO : EntityDataDTO
{
    public Guid GranterAppointmentId { get; set; }
    public Guid AppointmentId { get; set; }
}
