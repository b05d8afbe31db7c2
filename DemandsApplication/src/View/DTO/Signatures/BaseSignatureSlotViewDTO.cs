/*
 * The base of the slot views here, carrying only the slot Id.
 */
namespace Demands.Application.View.DTO.Signatures;

public class BaseSignatureSlotViewDTO : ViewDTO
{
	public Guid Id { get; set; }
}
