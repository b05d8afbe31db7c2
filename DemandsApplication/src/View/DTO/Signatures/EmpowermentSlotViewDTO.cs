/*
 * The empowerment slot view, which adds one flag, ShowFullScratch, to the slot Id.
 */
namespace Demands.Application.View.DTO.Signatures;

public class EmpowermentSlotViewDTO : BaseSignatureSlotViewDTO
{
	public bool ShowFullScratch { get; set; }
}
