/*
 * Refreshes the license status at startup inside a temporary job context. The accessor points at a
 * context that carries a fresh scope's provider. Org-structure and business-transaction state are
 * then initialized for the public portal before ILicenseStatus refreshes. Its Order of 100 is the
 * highest among the tasks here that declare one.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services.Licensing;
using Demands.Services.OrgStructure;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Common.Startup.Tasks
{
	public class DemandsLicenseStartupTask : IStartupTask
	{
		private readonly IServiceScopeFactory _serviceScopeFactory;
		private readonly JobContextAccessor _jobContextAccessor;

		public int Order => 100;

		public async Task Run(CancellationToken ct)
		{
			using var scope = _serviceScopeFactory.CreateScope();
			// The job context is set before the later calls, so any code that reads the accessor
			// during them sees this job id and this scope's provider.
			_jobContextAccessor.JobContext = new JobContext { JobId = "DemandsLicenseStartupTask", ServiceProvider = scope.ServiceProvider };
			OrgStructureOrganization.Initialize();
			BussinessTransactionContext.Initialize(WellKnownApplication.PublicPortal);
            await scope.ServiceProvider.GetRequiredService<ILicenseStatus>().RefreshAsync(ct);
			_jobContextAccessor.JobContext = null;
		}

		public DemandsLicenseStartupTask(IServiceScopeFactory serviceScopeFactory, JobContextAccessor jobContextAccessor)
		{
			_serviceScopeFactory = serviceScopeFactory;
			_jobContextAccessor = jobContextAccessor;
		}
	}
}
