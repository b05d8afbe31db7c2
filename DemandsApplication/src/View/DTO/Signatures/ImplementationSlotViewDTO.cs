/*
 * The implementation slot view: task ids, the delegation flag, the verification slot, delegations
 * and badges. DetailedViewImplementors holds SignatureSlotViewDTO lines, which
 * ToSignatureSlotViewDTO makes from slots and delegations.
 */
using Demands.Application.View.DTO.DocumentLists;

namespace Demands.Application.View.DTO.Signatures;

public class ImplementationSlotViewDTO : BaseImplementationSlotViewDTO
{
	public Guid? TaskId { get; set; }

	public Guid? PersonnalDelegationTaskId { get; set; }

	public bool HasDelegationForProfile { get; set; }

	public VerificationSlotViewDTO VerificationSlot { get; set; }

	public IReadOnlyCollection<ImplementationDelegationViewDTO> Delegations { get; set; }

	public List<BadgeViewDTO> Badges { get; set; }

	public IReadOnlyCollection<SignatureSlotViewDTO> DetailedViewImplementors { get; set; }
}
