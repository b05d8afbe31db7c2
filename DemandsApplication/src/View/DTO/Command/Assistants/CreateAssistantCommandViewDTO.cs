/*
 * Command input naming an appointment, the assistant employee, and whether security-classification
 * documents may be accessed.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Command.Assistants
{
	public class CreateAssistantCommandViewDTO : CommandViewDTO
	{
		public AppointmentViewDTO Appointment { get; set; }
		public EmployeeViewDTO Assistant { get; set; }
		public bool CanAccessSecurityClassificationDocuments { get; set; }
	}
}
