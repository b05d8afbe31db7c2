/*
 * One receiver: a nullable id, a type string and an employee's main appointment.
 */
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Discussion;

public class DiscussionMessageReceiverViewDTO : ViewDTO
{
	public Guid? ReceiverId { get; set; }

	public string Type { get; set; }

	public AppointmentViewDTO EmployeeMainAppointment { get; set; }
}
