/*
 * Refreshes the AuthenticationTypeProvider once at startup. It creates its own DI scope so that
 * scoped services can be resolved outside a request, and disposes that scope once the refresh
 * finishes or throws.
 */
using Demands.Services.Authentication;
using Microsoft.Extensions.DependencyInjection;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Common.Startup.Tasks
{
	public sealed class AuthenticationTypeStartupTask : IStartupTask
	{
		private readonly IServiceScopeFactory _scopeFactory;

		public AuthenticationTypeStartupTask(IServiceScopeFactory scopeFactory)
		{
			_scopeFactory = scopeFactory;
		}

		public async Task Run(CancellationToken ct)
		{
			using var scope = _scopeFactory.CreateScope();
			await scope.ServiceProvider.GetRequiredService<AuthenticationTypeProvider>().RefreshAsync(ct);
		}
	}
}
