using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class AcquaintanceSlotDataDTO : SignatureSlotDataDTO
{
    public Guid SenderAppointmentId { get; set; }
    /// <summary>The approvement slot the acquaintance was sent from; empty when none.</summary>
    public Guid ParentSlotId { get; set; }
    public AcquaintanceState AcquaintanceState { get; set; }
    public string Comment { get; set; }
}
