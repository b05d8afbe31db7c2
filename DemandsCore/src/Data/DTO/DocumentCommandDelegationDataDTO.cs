namespace Demands.Core.Data.DTO;

/// <summary>
/// Commands of a document handed by the owner of an empowerment slot to another profile.
/// </summary>
public class DocumentCommandDelegationDataDTO : DataDTO
{
    public Guid EmpowermentSlotId { get; set; }
    public Guid GranterAppointmentId { get; set; }
    public ProfileDataDTO ReceiverProfile { get; set; }
    public DateTime GrantTime { get; set; }
}
