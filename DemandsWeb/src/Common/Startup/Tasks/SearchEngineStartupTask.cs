/*
 * Startup task that awaits the search index provider's InitializeAsync with the application
 * configuration and the startup cancellation token. It declares no Order of its own.
 */
using Demands.Core;

using Demands.Infrastructure.Search;

using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Common.Startup.Tasks;

public class SearchEngineStartupTask : IStartupTask
{
	private readonly DemandsConfiguration _config;
	private readonly ISearchIndexProvider _searchIndexProvider;

	public async Task Run(CancellationToken ct)
	{
		await _searchIndexProvider.InitializeAsync(_config, ct);
	}

	public SearchEngineStartupTask(
		DemandsConfiguration config,
		ISearchIndexProvider searchIndexProvider)
	{
		_config = config;
		_searchIndexProvider = searchIndexProvider;
	}
}
