/*
 * Extends the employee view with post names, org unit, organization and gender, and can give back
 * the stored Employee. The entity constructor copies basic fields and keeps the entity; an
 * instance built empty looks the employee up by Id through IEmployeeService on the first read of
 * CurrentData and caches it. The explicit cast to Employee goes through CurrentData and yields
 * null for a null DTO.
 */
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.View.DTO.Employees;

public class EmployeeDetailsViewDTO : EmployeeViewDTO
{
	public string PostName { get; set; }

	public string FullPostName { get; set; }

	public OrgUnitViewDTO OrgUnit { get; set; }

	public OrgUnitViewDTO Organization { get; set; }

	public Gender Gender { get; set; }

	private Employee _currentData;

	public EmployeeDetailsViewDTO()
	{
	}

	/// <summary>The employee's own data (id, names, main post) without the converter.</summary>
	public EmployeeDetailsViewDTO(Employee employee)
	{
		_currentData = employee;
		Id = employee.Id;
		LastName = employee.LastName;
		FirstName = employee.FirstName;
		MiddleName = employee.MiddleName;
		Gender = employee.Gender;
		// Only the main appointment's post name is copied, or null when there is none;
		// FullPostName, OrgUnit, Organization and AvatarUrl stay unset.
		PostName = employee.MainAppointment?.PostName;
	}

	/// <summary>The employee as stored now, found by Id.</summary>
	[Newtonsoft.Json.JsonIgnore]
	public Employee CurrentData => _currentData ??= Demands.Core.Service<IEmployeeService>.GetInstance().GetEmployee(Id);

	public static explicit operator Employee(EmployeeDetailsViewDTO dto) => dto?.CurrentData;
}
