/*
 * Seeds relations at startup in the same sequence as the org groups task: a scoped job context,
 * org and transaction context initialization, a RelationSeeder built from the org relation
 * service, registered ISeedLoader extensions, then Seed. Order 6 is one above the org groups task.
 */
using Demands.Application;

using Demands.Infrastructure.DataSeeding;
using Demands.Services.OrgStructure;
using Demands.Core;
using Demands.Core.Model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Demands.Services;
using Demands.Services.Public;

namespace Demands.Web.Common.Startup.Tasks;

public partial class SeedRelationsStartupTask : IStartupTask
{
	private readonly IServiceScopeFactory _serviceScopeFactory;
	private readonly JobContextAccessor _jobContextAccessor;

	public SeedRelationsStartupTask(
		IServiceScopeFactory serviceScopeFactory,
		JobContextAccessor jobContextAccessor)
	{
		_serviceScopeFactory = serviceScopeFactory;
		_jobContextAccessor = jobContextAccessor;
	}

	public int Order => 6;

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

		var logger = scope.ServiceProvider.GetRequiredService<ILogger<RelationSeeder>>();
		var orgRelationService = scope.ServiceProvider.GetRequiredService<IOrgRelationService>();
		var relationTypeSeeder = new RelationSeeder(orgRelationService, logger);

		// Register other specific classes to perform extra actions
		scope.ServiceProvider.GetServices<ISeedLoader<RelationSeeder>>()
			.ForEach(x => x.Load(relationTypeSeeder, ct));

		await relationTypeSeeder.Seed(ct);

		// Reset after seeding so the accessor no longer refers to this scope's provider; reached
		// only when Seed completes without throwing.
		_jobContextAccessor.JobContext = null;
	}
}
