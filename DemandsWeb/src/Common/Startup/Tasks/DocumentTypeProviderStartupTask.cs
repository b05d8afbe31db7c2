/*
 * Builds all document types at startup and hands them to the document type provider in a single
 * Initialize call. Like the other tasks, it opens a scope, exposes it through the job context, and
 * initializes the org structure and the business transaction context for the web app. It clears
 * the job context when it finishes.
 */
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Demands.Application;
using Demands.Core;
using Demands.Services.OrgStructure;
using Demands.Services.Types;

namespace Demands.Web.Common.Startup.Tasks
{
    public class DocumentTypeProviderStartupTask : IStartupTask
    {
        private readonly IServiceScopeFactory _scopeFactory;
        private readonly JobContextAccessor _jobContextAccessor;

        public DocumentTypeProviderStartupTask(IServiceScopeFactory scopeFactory, JobContextAccessor jobContextAccessor)
        {
            _scopeFactory = scopeFactory;
            _jobContextAccessor = jobContextAccessor;
        }

        /// <summary>
        /// This order value of 10 is higher than the 6 used by the configuration and org group
        /// tasks.
        /// </summary>
        public int Order => 10;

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
            var documentTypeCreator = scope.ServiceProvider.GetRequiredService<DocumentTypeCreator>();
            var documentTypeProvider = scope.ServiceProvider.GetRequiredService<IDocumentTypeProvider>();

            // The whole collection is awaited first, so the provider receives the finished set at
            // once and never a partial one.
            var documentTypes = await documentTypeCreator.CreateAllAsync(ct);
            documentTypeProvider.Initialize(documentTypes);

            _jobContextAccessor.JobContext = null;
        }
    }
}
