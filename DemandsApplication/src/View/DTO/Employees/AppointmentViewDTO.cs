/*
 * An appointment: id, receiver name, short and full post names, its organization and the employee
 * holding it.
 */
namespace Demands.Application.View.DTO.Employees;

public class AppointmentViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string ReceiverName { get; set; }

	public string PostName { get; set; }

	public string FullPostName { get; set; }

	public OrgUnitViewDTO Organization { get; set; }

	public EmployeeViewDTO Employee { get; set; }
}
