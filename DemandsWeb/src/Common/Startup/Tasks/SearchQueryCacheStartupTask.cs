/*
 * Startup task that passes the startup cancellation token to SearchQueryCache.Initialize and
 * returns that task directly; no Order is declared here.
 */
using System.Threading;
using System.Threading.Tasks;

using Demands.Services.Search;

namespace Demands.Web.Common.Startup.Tasks;

public class SearchQueryCacheStartupTask : IStartupTask
{
	private readonly SearchQueryCache _cache;

	public Task Run(CancellationToken ct)
	{
		return _cache.Initialize(ct);
	}

	public SearchQueryCacheStartupTask(SearchQueryCache cache)
	{
		_cache = cache;
	}
}
