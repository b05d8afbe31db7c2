/*
 * Registers the SQL Server implementations of the storage services, but only when the configured
 * connection string names the sqlserver provider. It registers two EF Core contexts that share one
 * interceptor instance, Hangfire job storage in the same database, a change handler and a
 * document-number data service. Both contexts read the connection string from the service
 * provider's configuration each time options are built. Hangfire uses the configuration passed to
 * the constructor.
 */
using System;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Storage.DataServices.Handlers;
using Demands.Storage.EF.SqlServer.DataServices;
using Hangfire;
using Hangfire.SqlServer;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Storage.EF.SqlServer
{
    public class SqlServerStorageModule : IModule
    {
        private readonly DemandsConfiguration _config;

        public void RegisterServices(IServiceCollection services)
        {
            // For any other provider this method returns at once, and none of the registrations
            // below are made.
            if (!_config.DemandsConnectionString.ProviderIs("sqlserver"))
                return;

            services.AddDbContext<DemandsContext, SqlServerDemandsContext>((serviceProvider, options) =>
            {
                var demandsConfiguration = serviceProvider.GetConfig();
                options.UseSqlServer(demandsConfiguration.DemandsConnectionString.ConnectionString, x =>
                {
                    // Five minutes is 300 seconds. Only the tracking context gets this timeout;
                    // the no-tracking context keeps the provider default.
                    x.CommandTimeout((int)TimeSpan.FromMinutes(5).TotalSeconds);
                });
                options.AddInterceptors(WithHintInterceptor.Instance);
            });

            services.AddDbContext<NoTrackingDemandsContext, SqlServerNoTrackingDemandsContext>((serviceProvider, options) =>
            {
                var demandsConfiguration = serviceProvider.GetConfig();
                options.UseSqlServer(demandsConfiguration.DemandsConnectionString.ConnectionString);
                options.AddInterceptors(WithHintInterceptor.Instance);
                // Queries on this context do not track entities. Rows with the same key in one
                // query still resolve to a single instance.
                options.UseQueryTrackingBehavior(QueryTrackingBehavior.NoTrackingWithIdentityResolution);
            });

            services.AddHangfire(x =>
            {
                x.UseSqlServerStorage(_config.DemandsConnectionString.ConnectionString, new SqlServerStorageOptions
                {
                    SlidingInvisibilityTimeout = TimeSpan.FromMinutes(5),
                    QueuePollInterval = TimeSpan.Zero,
                    EnableHeavyMigrations = true
                });
            });

            // The change handler is registered as a singleton, while the data service is created
            // once per scope.
            services.AddSingleton<IChangeHandler, SqlServerHangfireScheduleJobChangeHandler>();
            services.AddScoped<IDocumentNumberDataService, SqlServerDocumentNumberDataService>();
        }

        public SqlServerStorageModule(DemandsConfiguration config)
        {
            _config = config;
        }
    }
}
