/*
 * Registers PostgreSQL-backed storage only when the configured demands connection string names the
 * postgresql provider, and adds nothing otherwise. It wires a tracking and a no-tracking EF
 * context, Hangfire job storage on the same database, a singleton change handler and a scoped
 * document number data service.
 */
using System;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Storage.DataServices.Handlers;
using Demands.Storage.EF.PostgreSql.DataServices;
using Hangfire;
using Hangfire.PostgreSql;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Storage.EF.PostgreSql;

public class PostgreSqlStorageModule : IModule
{
    private readonly DemandsConfiguration _config;

    public void RegisterServices(IServiceCollection services)
    {
        if (!_config.DemandsConnectionString.ProviderIs("postgresql"))
        {
            return;
        }
        
        services.AddDbContext<DemandsContext, PostgreSqlDemandsContext>((serviceProvider, options) =>
        {
            // Configuration is read from the resolving provider each time options are built, not
            // from the config captured in the constructor.
            var config = serviceProvider.GetConfig();

            // Commands on the tracking context may run up to 300 seconds; the no-tracking context
            // keeps the provider's default timeout.
            options.UseNpgsql(
                config.DemandsConnectionString.ConnectionString,
                x => x.CommandTimeout((int)TimeSpan.FromMinutes(5).TotalSeconds));
        });
        
        services.AddDbContext<NoTrackingDemandsContext, PostgreSqlNoTrackingDemandsContext>((serviceProvider, options) =>
        {
            var config = serviceProvider.GetConfig();

            options
                .UseNpgsql(config.DemandsConnectionString.ConnectionString)
                .UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
        });

        // Hangfire storage uses the config captured at construction.
        services.AddHangfire(
            x => x.UsePostgreSqlStorage(_config.DemandsConnectionString.ConnectionString, new PostgreSqlStorageOptions()));

        services.AddSingleton<IChangeHandler, PostgreSqlHangfireScheduleJobChangeHandler>();

        services.AddScoped<IDocumentNumberDataService, PostgreSqlDocumentNumberDataService>();
    }

    public PostgreSqlStorageModule(DemandsConfiguration config)
    {
        _config = config;
    }
}
