/*
 * Lists the current user's profiles and builds new profiles of four kinds for a given employee and
 * appointment, returning each as an API DTO. All four Create methods follow the same pattern: load
 * the employee and the appointment by id, then pass both to the matching Profile factory.
 */
using Demands.Application.Public.Api;
using Demands.Core.Model.Profiles;
using Demands.DTO.Employee;
using Demands.Services;

namespace Demands.Application.Api;

public class ProfileApiService : BaseService, IProfileApiService
{
	private readonly IEmployeeService _employeeService;
	private readonly IAppointmentService _appointmentService;

	public ProfileApiService(IEmployeeService employeeService, IAppointmentService appointmentService)
	{
		_employeeService = employeeService;
		_appointmentService = appointmentService;
	}

	public List<ProfileApiDTO> GetProfiles()
	{
		// Disabled profiles are dropped. Sorting descending on IsMain puts profiles on a main
		// appointment first, and because LINQ ordering is stable the rest keep their original
		// order.
		return Services.Profiles.Profiles.For(User)
			.Where(x => x.IsEnabled)
			.OrderByDescending(x => x.Appointment.IsMain)
			.Select(x => x.ToApiDTO()).ToList();
	}

	public ProfileApiDTO CreateSubstitute(Guid employeeId, Guid appointmentId)
	{
		var employee = _employeeService.GetEmployee(employeeId);
		var appointment = _appointmentService.Get(appointmentId);
		return Profile.CreateSubstitute(employee, appointment).ToApiDTO();
	}

	public ProfileApiDTO CreatePersonal(Guid employeeId, Guid appointmentId)
	{
		var employee = _employeeService.GetEmployee(employeeId);
		var appointment = _appointmentService.Get(appointmentId);
		return Profile.CreatePersonal(employee, appointment).ToApiDTO();
	}

	public ProfileApiDTO CreateAssistant(Guid employeeId, Guid appointmentId)
	{
		var employee = _employeeService.GetEmployee(employeeId);
		var appointment = _appointmentService.Get(appointmentId);
		return Profile.CreateAssistant(employee, appointment).ToApiDTO();
	}

	public ProfileApiDTO CreateSuccessor(Guid employeeId, Guid appointmentId)
	{
		var employee = _employeeService.GetEmployee(employeeId);
		var appointment = _appointmentService.Get(appointmentId);
		return Profile.CreateSuccessor(employee, appointment).ToApiDTO();
	}
}
