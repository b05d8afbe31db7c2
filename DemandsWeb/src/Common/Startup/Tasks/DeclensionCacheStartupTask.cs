/*
 * A startup task with Order -20 that initializes the DeclensionCache, passing the cancellation
 * token through and returning that task directly.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Web.Common.Startup.Tasks
{
	public class DeclensionCacheStartupTask : IStartupTask
	{
		private readonly DeclensionCache _cache;

		public int Order => -20;

		public Task Run(CancellationToken ct)
		{
			return _cache.Initialize(ct);
		}

		public DeclensionCacheStartupTask(DeclensionCache cache)
		{
			_cache = cache;
		}
	}
}
