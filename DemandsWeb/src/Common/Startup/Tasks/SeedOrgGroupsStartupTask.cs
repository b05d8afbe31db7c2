/*
 * Seeds org groups at startup inside a fresh DI scope. Run points the job context at that scope
 * and initializes the org and transaction contexts the seeding services rely on. It builds an
 * OrgGroupsSeeder from scoped services and lets every registered ISeedLoader for that seeder add
 * to it. It then awaits Seed and clears the job context. Order 5 places it between the org
 * structure task and the relation seeding task.
 */
using Demands.Application;

using Demands.Core;
using Demands.Core.Model;
using Demands.Infrastructure.DataSeeding;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.Public;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common.Startup.Tasks;

public sealed partial class SeedOrgGroupsStartupTask : IStartupTask
{
	private readonly IServiceScopeFactory _serviceScopeFactory;
	private readonly JobContextAccessor _jobContextAccessor;

	public SeedOrgGroupsStartupTask(
		IServiceScopeFactory serviceScopeFactory,
		JobContextAccessor jobContextAccessor)
	{
		_serviceScopeFactory = serviceScopeFactory;
		_jobContextAccessor = jobContextAccessor;
	}

	public int Order => 5;

	public async Task Run(CancellationToken ct)
	{
		using var scope = _serviceScopeFactory.CreateScope();

		_jobContextAccessor.JobContext = new JobContext
		{
			JobId = JobId,
			ServiceProvider = scope.ServiceProvider
		};

		OrgStructureOrganization.Initialize();

		// Needed for now because services are called that
		// need this context.
		BussinessTransactionContext.Initialize(WellKnownApplication.OrgStructureAPI);

		var orgGroupComponentService = scope.ServiceProvider.GetRequiredService<IOrgGroupComponentService>();
		var orgGroupService = scope.ServiceProvider.GetRequiredService<IOrgGroupService>();
		var orgRelationService = scope.ServiceProvider.GetRequiredService<IOrgRelationService>();
		var loggerOrgGroupsSeeder = scope.ServiceProvider.GetRequiredService<ILogger<Demands.Infrastructure.DataSeeding.OrgGroupsSeeder>>();
		var orgGroupSeeder = new Demands.Infrastructure.DataSeeding.OrgGroupsSeeder(
			orgGroupService, orgGroupComponentService, orgRelationService, loggerOrgGroupsSeeder);

		// Register other specific classes to perform extra actions
		scope.ServiceProvider.GetServices<ISeedLoader<Demands.Infrastructure.DataSeeding.OrgGroupsSeeder>>()
			.ForEach(x => x.Load(orgGroupSeeder, ct));

		await orgGroupSeeder.Seed(ct);

		// Reset after seeding so the accessor no longer refers to this scope's provider; an
		// exception from Seed skips this line.
		_jobContextAccessor.JobContext = null;
	}
}
