/*
 * Startup task with Order -1 that hands the startup cancellation token to RegistryCache.Initialize
 * and returns its task unawaited.
 */
using System.Threading;
using System.Threading.Tasks;

using Demands.Services.Registries;

namespace Demands.Web.Common.Startup.Tasks;

public class RegistryCacheStartupTask : IStartupTask
{
	private readonly RegistryCache _cache;

	public int Order => -1;

	public Task Run(CancellationToken ct)
	{
		return _cache.Initialize(ct);
	}

	public RegistryCacheStartupTask(RegistryCache cache)
	{
		_cache = cache;
	}
}
