/*
 * Seeds organization relation types at startup inside a new DI scope. The job context is pointed
 * at that scope's services, and the static org-structure and transaction contexts are initialized.
 * Every registered seed loader then fills one shared seeder, and the seeder writes last.
 */
using Demands.Application;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.OrgStructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Demands.Infrastructure.DataSeeding;

namespace Demands.Web.Common.Startup.Tasks;

public partial class SeedRelationTypesStartupTask : IStartupTask
{
    private readonly IServiceScopeFactory _serviceScopeFactory;
    private readonly JobContextAccessor _jobContextAccessor;

    public SeedRelationTypesStartupTask(ILogger<SeedRelationTypesStartupTask> logger, IServiceScopeFactory serviceScopeFactory, JobContextAccessor jobContextAccessor)
    {
        _serviceScopeFactory = serviceScopeFactory;
        _jobContextAccessor = jobContextAccessor;
    }


    public int Order => 5;


    public async Task Run(CancellationToken ct)
    {
        using (var scope = _serviceScopeFactory.CreateScope())
        {
            // Set before any service is resolved, so services below that read the accessor get
            // this scope's provider.
            _jobContextAccessor.JobContext = new JobContext()
            {
                JobId = JobId,
                ServiceProvider = scope.ServiceProvider
            };

            OrgStructureOrganization.Initialize();
            
            BussinessTransactionContext.Initialize(WellKnownApplication.OrgStructureExplorer);

            var s = scope.ServiceProvider.GetRequiredService<IOrgRelationService>();
            var relationTypeSeeder = new RelationTypeSeeder(s, scope.ServiceProvider.GetRequiredService<ILogger<RelationTypeSeeder>>());
            // Loaders only feed the seeder; nothing is written until Seed runs after all of them
            // have loaded.
            scope.ServiceProvider.GetServices<ISeedLoader<RelationTypeSeeder>>()
                .ForEach(x => x.Load(relationTypeSeeder, ct));
            await relationTypeSeeder.Seed(ct);

            // Cleared before the scope is disposed, so the accessor does not keep a provider from
            // a disposed scope.
            _jobContextAccessor.JobContext = null;
        }
    }
}
