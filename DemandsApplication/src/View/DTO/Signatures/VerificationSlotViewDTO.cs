/*
 * The verification slot view, with an optional ImplementationTaskId.
 */
namespace Demands.Application.View.DTO.Signatures;

public class VerificationSlotViewDTO : BaseSignatureSlotViewDTO
{
	public Guid? ImplementationTaskId { get; set; }
}
