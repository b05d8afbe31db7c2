/*
 * Asks for chosen slot lists of one document, each list picked by a SignatureSlotListType value.
 */
using Demands.Mobile.DTO.Signatures;

namespace Demands.Application.View.DTO.Signatures;

public class GetSignatureSlotListsViewDTO : ViewDTO
{
	public Guid DocumentId { get; set; }

	public List<SignatureSlotListType> SignatureSlotListTypes { get; set; }
}
