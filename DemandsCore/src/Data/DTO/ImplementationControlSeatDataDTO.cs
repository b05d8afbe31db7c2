namespace Demands.Core.Data.DTO;

public class ImplementationControlSeatDataDTO : EntityDataDTO
{
    public Guid OwnerAppointmentId { get; set; }
    public Guid? GranterSeatId { get; set; }
    public Guid ImplementationTaskId { get; set; }
    /// <summary>Legacy: the implementation slot the seat controlled before tasks existed.</summary>
    public Guid ImplementationSlotId { get; set; }
}
