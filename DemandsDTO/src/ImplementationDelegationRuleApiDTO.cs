namespace Demands.DTO;

/// <summary>
/// To whom the granter may delegate implementation: appointments, org units and org groups by identifier.
/// </summary>
public class ImplementationDelegationRuleApiDTO : ApiDTO
{
    public Guid GranterAppointmentId { get; set; }

    public List<Guid> AppointmentsIds { get; set; } = new();

    public List<Guid> OrgUnitsIds { get; set; } = new();

    public List<Guid> OrgGroupsIds { get; set; } = new();
}
