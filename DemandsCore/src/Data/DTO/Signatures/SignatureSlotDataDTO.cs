namespace Demands.Core.Data.DTO.Signatures;

/// <summary>
/// Common part of the signature slots of a document: whose slot it is and the signature once given.
/// </summary>
public abstract class SignatureSlotDataDTO : EntityDataDTO
{
    public Guid OwnerAppointmentId { get; set; }
    /// <summary>The purpose of the slot as text (SignatureSlot.Purpose).</summary>
    public string SlotPurpose { get; set; }
    public DateTime CreateTime { get; set; }
    public SignatureDataDTO Signature { get; set; }
}
