/*
 * Starts the org structure API client at startup and waits on its load state before finishing. Run
 * opens a DI scope to get the butler context. It configures the client to read from a fake JSON
 * file or connect to the remote host, as set in configuration. A token source is attached only
 * when service account credentials are set. View builders, the logger, the refresh handler and
 * three relation types are also registered. After Start returns, Run awaits the state holder, so
 * the task completes only when that observation does.
 */
using Microsoft.Extensions.Logging;
using Solo.Toolbox.StateHolders;
using System.Threading;
using System.Threading.Tasks;

using Demands.Core.Configurations;
using Demands.Core.Model.Organization;
using Demands.Services.OrgStructure;

using OrgStructure;
using Microsoft.Extensions.DependencyInjection;
using Solo.Butler.Api;

namespace Demands.Web.Common.Startup.Tasks;

public class OrgStructureApiStartupTask : IStartupTask
{
	private readonly OrgStructureLoadStateHolder _stateHolder;
	private readonly OrgStructureConfiguration _config;
	private readonly DemandsOrganizationViewBuilder _viewBuilder;
	private readonly ILogger<OrgStructureApiConfig> _logger;
	private readonly IOrganizationRefreshedEventHandler _orgStructureTaskRunner;
	private readonly IServiceProvider _serviceProvider;

	public OrgStructureApiStartupTask(
		OrgStructureLoadStateHolder stateHolder,
		OrgStructureConfiguration config,
		DemandsOrganizationViewBuilder viewBuilder,
		ILogger<OrgStructureApiConfig> logger,
		IOrganizationRefreshedEventHandler orgStructureTaskRunner,
		IServiceProvider serviceProvider)
	{
		_stateHolder = stateHolder;
		_config = config;
		_viewBuilder = viewBuilder;
		_logger = logger;
		_orgStructureTaskRunner = orgStructureTaskRunner;
		_serviceProvider = serviceProvider;
	}

	/// <summary>
	/// Order -15 is the lowest value among the tasks that declare one here.
	/// </summary>
	public int Order => -15;

	public async Task Run(CancellationToken ct)
	{
		using var scope = _serviceProvider.CreateScope();
		var butlerContext = scope.ServiceProvider.GetService<IButlerContext>();

		// When ServiceAccountCredentials is null the authorization source is set to null, so no
		// token delegate is given. Otherwise the delegate asks the token provider with Run's
		// cancellation token. Refresh timeout is fixed at eight hours.
		await OrgStructureApi.Start(x =>
		{
			(_config.UseFakes ? x.LoadFromFile(_config.FakeOrganizationJSONFilePath) : x.ConnectToHost(_config.ApiHost))
				.SetAuthorizationSource(butlerContext.Options.ServiceAccountCredentials is not null
										? () => butlerContext.TokenProvider.GetAsync(ct)
										: null)
				.SetRefreshTimeout(TimeSpan.FromHours(8))
				.SetViewBuilders(_viewBuilder)
				.SetLogger(_logger)
				.OnOrganizationRefreshed(_orgStructureTaskRunner)
				.RegisterRelation<OrgStructureCoordinatorRelation>(OrgRelationType.CoordinatorEmployeeAndOrgUnitId)
				.RegisterRelation<OrgStructureTimeKeeperRelation>(Guid.Parse("{F00219E0-E7FD-4E1F-A684-C286AED13833}"))
				.RegisterRelation<OrgStructureAssistanceRelation>(OrgRelationType.AssistantEmployeeAndAppointmentId)
				.EnableSearchView();
		});


		// Awaits ObserveBefore for the Loading state, so Run, and with it this startup step,
		// completes only when that call completes.
		await _stateHolder.ObserveBefore(OrgStructureLoadState.Loading);
	}
}
