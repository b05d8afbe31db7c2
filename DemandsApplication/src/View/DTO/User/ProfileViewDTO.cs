using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View.DTO.User;

/// <summary>A role in which an employee works: the employee himself and the appointment he acts in.</summary>
public class ProfileViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public ProfileType Type { get; set; }

	public EmployeeViewDTO RealEmployee { get; set; }

	public AppointmentViewDTO Appointment { get; set; }
}
