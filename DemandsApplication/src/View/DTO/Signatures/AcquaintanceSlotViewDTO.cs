/*
 * The acquaintance slot view, which adds nothing to the base slot Id.
 */
namespace Demands.Application.View.DTO.Signatures;

public class AcquaintanceSlotViewDTO : BaseSignatureSlotViewDTO
{

}
