/*
 * A verification delegation. ChildDelegation nests the next one, forming a chain that ends at
 * null.
 */
namespace Demands.Application.View.DTO.Signatures;

public class VerificationDelegationViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public SignatureViewDTO Signature { get; set; }

	public VerificationDelegationViewDTO ChildDelegation { get; set; }
}
