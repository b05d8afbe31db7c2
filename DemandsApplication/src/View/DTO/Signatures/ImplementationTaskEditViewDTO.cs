/*
 * The edit form of an implementation task: an optional deadline, the verifier and verifier
 * responsible appointments, the controllers, and the implementors as DocumentImplementorViewDTO.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Signatures;

public class ImplementationTaskEditViewDTO : ViewDTO
{
	public DateTime? Deadline { get; set; }

	public AppointmentViewDTO Verifier { get; set; }

	public AppointmentViewDTO VerifierResponsible { get; set; }

	public List<AppointmentViewDTO> Controllers { get; set; }

	public List<DocumentImplementorViewDTO> Implementors { get; set; }
}
