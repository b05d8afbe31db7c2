/*
 * Loads every stored document type configuration at startup and copies each one into the matching
 * custom configuration registered in the dependency container, matched by document type id. Run
 * opens a service scope and publishes it through the shared job context accessor so that scoped
 * services can find it. It then initializes the org structure and the business transaction context
 * for the web app, applies the configurations, and clears the job context at the end.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solo.Toolbox.Configurations;
using Demands.Application;
using Demands.Common.Configurations;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Extensions;
using Demands.Services.OrgStructure;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Common.Startup.Tasks
{
    public class DocumentTypeConfigurationStartupTask : IStartupTask
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly JobContextAccessor _jobContextAccessor;

        public DocumentTypeConfigurationStartupTask(IServiceScopeFactory scopeFactory, JobContextAccessor jobContextAccessor)
        {
            _scopeFactory = scopeFactory;
            _jobContextAccessor = jobContextAccessor;
        }

        public int Order => 6;

        public async Task Run(CancellationToken ct)
        {
            using var scope = _scopeFactory.CreateScope();
            _jobContextAccessor.JobContext = new JobContext
            {
                JobId = GetType().Name,
                ServiceProvider = scope.ServiceProvider
            };

            OrgStructureOrganization.Initialize();
            BussinessTransactionContext.Initialize(Core.Model.WellKnownApplication.WebApp);

            var dataService = scope.ServiceProvider.GetRequiredService<IDocumentTypeConfigurationDataService>();
            var diConfigs = scope.ServiceProvider.GetServices<ICustomConfiguration>();
            // ToDictionary throws if two stored configurations share an Id, and that exception
            // ends the task before any configuration is applied.
            var configs = (await dataService.GetAllAsync(ct))
                .Select(x => x.FromDataDTO())
                .ToDictionary(x => x.Id, cfg => cfg);

            foreach (var customConfiguration in diConfigs)
            {
                // Only registrations that implement IDocumentTypeCustomConfiguration and whose
                // DocumentTypeId has a stored configuration are filled in. All other registrations
                // are left untouched.
                if (customConfiguration is IDocumentTypeCustomConfiguration dtControl &&
                    configs.TryGetValue(dtControl.DocumentTypeId, out var documentTypeConfiguration))
                {
                    dtControl.Clone(documentTypeConfiguration);
                }
            }

            _jobContextAccessor.JobContext = null;
        }
    }
}
