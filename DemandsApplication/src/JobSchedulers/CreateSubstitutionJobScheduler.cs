/*
 * Turns each queued substitution-creation job into a deferred background call. When that call
 * runs, it builds a Substitution from the job's fields and stores it through the substitution
 * service. Schedule only enqueues the calls. The absentee's appointment and the substitute
 * employee are looked up only when each call executes, so they reflect the data at that time
 * rather than at scheduling.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Services;
using Demands.Services.Jobs;
using Demands.Core.Model.Organization;
using Demands.Core.Data.API;

namespace Demands.Application.JobSchedulers;

public class CreateSubstitutionJobScheduler : JobScheduler<CreateSubstitutionJob>
{
	private readonly ISubstitutionService _substitutionService;
	private readonly IEmployeeService _employeeService;
	private readonly IAppointmentService _appointmentService;

	protected override void Schedule(IEnumerable<CreateSubstitutionJob> jobs)
	{
		foreach (var job in jobs)
		{
			// In C# 5 and later, each foreach iteration gets a fresh variable, so each queued
			// lambda keeps its own job.
			JobStorage.ScheduleJob(() => ExecuteCreateSubstitution(job));
		}
	}

	public async Task ExecuteCreateSubstitution(CreateSubstitutionJob job)
	{
		// The Substitution reuses the job's SubstitutionId. The creator is left as null, and the
		// batch id and security-document access flag are copied unchanged from the job.
		await _substitutionService.CreateAsync(new Substitution(job.SubstitutionId)
		{
			From = job.From,
			To = job.To,
			Appointment = _appointmentService.Get(job.AbsenteeAppointmentId),
			Substitute = _employeeService.GetEmployee(job.SubstituteEmployeeId),
			Reason = job.Reason,
			OrderNumber = job.OrderNumber,
			CreatorPersonId = null,
			BatchId = job.BatchId,
			CanAccessSecurityClassificationDocuments = job.CanAccessSecurityClassificationDocuments
		});
	}
	
	public CreateSubstitutionJobScheduler(
		ISubstitutionService substitutionService,
		IEmployeeService employeeService,
		IAppointmentService appointmentService)
	{
		_substitutionService = substitutionService;
		_employeeService = employeeService;
		_appointmentService = appointmentService;
	}
}
