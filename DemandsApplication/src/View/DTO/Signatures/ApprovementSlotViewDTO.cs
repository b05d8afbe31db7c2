/*
 * The view of an approvement step: state, purpose, owner, responsible, signature and two optional
 * dates. ToViewDTO builds it from approvement slots, and ToApprovementSlotViewDTO builds it from
 * preapprovement slots.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

public class ApprovementSlotViewDTO : BaseSignatureSlotViewDTO
{
	public string ApprovementState { get; set; }

	public string Purpose { get; set; }

	public AppointmentViewDTO Owner { get; set; }

	public AppointmentViewDTO Responsible { get; set; }

	public SignatureViewDTO Signature { get; set; }

	public DateTime? StartDate { get; set; }

	public DateTime? LastDelegationDate { get; set; }
}
