/*
 * Applies pending Entity Framework migrations to DemandsContext at startup, but only when
 * ApplyOnStartup is set in DatabaseMigrationConfiguration. Its Order of -100 is the lowest among
 * the tasks here that declare one.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Storage;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Common.Startup.Tasks
{
	public class DatabaseMigrationStartupTask : IStartupTask
	{
		private readonly IServiceScopeFactory _serviceScopeFactory;
		private readonly DatabaseMigrationConfiguration _databaseMigrationConfig;

		public int Order => -100;

		public async Task Run(CancellationToken ct)
		{
			if (_databaseMigrationConfig.ApplyOnStartup)
			{
				await MigrateDatabase(ct);
			}
		}

		private async Task MigrateDatabase(CancellationToken ct)
		{
			// DemandsContext is resolved from a scope created here and is disposed along with that
			// scope.
			using var scope = _serviceScopeFactory.CreateScope();
			var context = scope.ServiceProvider.GetRequiredService<DemandsContext>();
			// Migrations need a relational provider, and MigrateAsync throws on the in-memory
			// provider, so in-memory databases are skipped.
			if (!context.Database.IsInMemory())
			{
				await context.Database.MigrateAsync(ct);
			}
		}

		public DatabaseMigrationStartupTask(IServiceScopeFactory serviceScopeFactory, DatabaseMigrationConfiguration databaseMigrationConfig)
		{
			_serviceScopeFactory = serviceScopeFactory;
			_databaseMigrationConfig = databaseMigrationConfig;
		}
	}
}
