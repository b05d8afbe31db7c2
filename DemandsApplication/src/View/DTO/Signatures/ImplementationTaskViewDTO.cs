/*
 * The read view of an implementation task: its state, effective deadline, badges and controllers,
 * with implementors in two shapes. The compact view splits implementors into appointments and org
 * units. The detailed view lists SignatureSlotViewDTO lines of the kind ToSignatureSlotViewDTO
 * builds from implementation slots and delegations.
 */
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

public class ImplementationTaskViewDTO : ViewDTO
{
	public string ImplementationState { get; set; }

	public DateTime? EffectiveDeadline { get; set; }

	public IReadOnlyCollection<BadgeViewDTO> Badges { get; set; }

	public IReadOnlyCollection<AppointmentViewDTO> Controllers { get; set; }

	public IReadOnlyCollection<AppointmentViewDTO> CompactViewImplementorsAppointments { get; set; }

	public IReadOnlyCollection<OrgUnitViewDTO> CompactViewImplementorsOrgUnits { get; set; }

	public IReadOnlyCollection<SignatureSlotViewDTO> DetailedViewImplementors { get; set; }
}
