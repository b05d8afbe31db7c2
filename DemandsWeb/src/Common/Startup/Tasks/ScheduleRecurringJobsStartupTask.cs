/*
 * Brings Hangfire's stored recurring jobs in line with the IRecurringJobScheduler implementations
 * registered in DI. Run sets a temporary job context backed by a fresh scope and initializes the
 * org and transaction contexts. It then resolves all schedulers, rejects duplicate job ids,
 * removes stored recurring jobs that no scheduler claims, and lets each scheduler schedule itself.
 * Finally it clears the job context.
 */
using Demands.Application;
using Hangfire;
using Hangfire.Storage;

using Microsoft.Extensions.DependencyInjection;

using Demands.Core;
using Demands.Core.Model;
using Demands.Services.Jobs;
using Demands.Services.OrgStructure;


namespace Demands.Web.Common.Startup.Tasks;

public class ScheduleRecurringJobsStartupTask : IStartupTask
{
	private readonly JobContextAccessor _jobContextAccessor;
	private readonly IServiceScopeFactory _serviceScopeFactory;

	public ScheduleRecurringJobsStartupTask(
		JobContextAccessor jobContextAccessor,
		IServiceScopeFactory serviceScopeFactory)
	{
		_jobContextAccessor = jobContextAccessor;
		_serviceScopeFactory = serviceScopeFactory;
	}

	public int Order => 10;

	public Task Run(CancellationToken ct)
	{
		using var scope = _serviceScopeFactory.CreateScope();

		// Initialize job context for usage when scheduling new jobs.
		_jobContextAccessor.JobContext = new JobContext
		{
			JobId = $"{nameof(ScheduleRecurringJobsStartupTask)}",
			ServiceProvider = scope.ServiceProvider,
		};

		OrgStructureOrganization.Initialize();
		BussinessTransactionContext.Initialize(WellKnownApplication.OrgStructureAPI);

		var schedulers = scope.ServiceProvider
							.GetServices<IRecurringJobScheduler>()
							.ToList();

		// Given how we're registering schedulers, there can only
		// be a duplicate jobId if the user does something.
		CheckDuplicateJobIds(schedulers);

		// Removal runs before scheduling; e.g. storage holds A, B, C and schedulers claim A and D,
		// so B and C are removed, then A and D are scheduled.
		RemoveRedundantJobs(schedulers);

		schedulers.ForEach(x =>
		{
			x.Schedule();
		}
		);

		// Reset so the accessor no longer refers to this scope's provider; if any step above
		// throws, this line is not reached.
		_jobContextAccessor.JobContext = null;

		return Task.CompletedTask;
	}

	private static void RemoveRedundantJobs(IEnumerable<IRecurringJobScheduler> schedulers)
	{
		using var connection = JobStorage.Current.GetConnection();

		// Except works on distinct ids, so each stored id that matches no scheduler's JobId is
		// removed once.
		foreach (var recurringJobId in connection.GetRecurringJobs().Select(x => x.Id).Except(schedulers.Select(x => x.JobId)))
		{
			RecurringJob.RemoveIfExists(recurringJobId);
		}
	}

	private static void CheckDuplicateJobIds(IEnumerable<IRecurringJobScheduler> schedulers)
	{
		// E.g. JobIds [x, y, x] give duplicates [x], and the exception is thrown before any stored
		// job is removed or scheduled.
		var duplicates = schedulers.GroupBy(x => x.JobId)
									.Where(x => x.Count() > 1)
									.Select(x => x.Key)
									.ToList();

		if (duplicates.Any())
		{
			throw new ApplicationException($"Found duplicate job ids: {duplicates.ToCommaSeparatedString()}");
		}
	}
}
