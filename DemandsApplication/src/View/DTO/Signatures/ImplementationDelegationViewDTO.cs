/*
 * One delegation of an implementation slot: an optional TaskId, the owner appointment and the
 * purpose, on top of the shared implementation fields.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

public class ImplementationDelegationViewDTO : BaseImplementationSlotViewDTO
{
	public Guid? TaskId { get; set; }

	public AppointmentViewDTO Owner { get; set; }

	public string Purpose { get; set; }
}
