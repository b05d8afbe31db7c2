/*
 * The preapprovement slot view, which adds nothing to the base slot Id.
 */
namespace Demands.Application.View.DTO.Signatures;

public class PreapprovementSlotViewDTO : BaseSignatureSlotViewDTO
{

}
