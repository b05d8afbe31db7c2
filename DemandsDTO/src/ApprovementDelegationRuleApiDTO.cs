namespace Demands.DTO;

/// <summary>
/// The granter lets the appointment approve in its name.
/// </summary>
public class ApprovementDelegationRuleApiDTO : ApiDTO
{
    public Guid GranterAppointmentId { get; set; }

    public Guid AppointmentId { get; set; }
}
