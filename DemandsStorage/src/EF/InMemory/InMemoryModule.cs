/*
 * Provides the EF Core contexts and service registrations for running storage on the EF in-memory
 * provider. Nothing is registered unless the configured connection string's provider is
 * "inmemory". In that case, both the tracking and the no-tracking context open the same named
 * in-memory database. Hangfire uses in-memory storage. The job-change handler and the
 * document-number service are registered as their in-memory versions.
 */
using System.Collections.Concurrent;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

using Demands.Common;
using Demands.Core;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;
using Demands.Infrastructure.Jobs;
using Demands.Storage.DataServices;
using Demands.Storage.DataServices.Handlers;
using Demands.Storage.EF.InMemory.DataServices;
using Demands.Storage.Model;
using Demands.Storage.Model.Discussion;

using Hangfire;
using Hangfire.InMemory;
using Hangfire.States;

namespace Demands.Storage.EF.InMemory
{
    public class InMemoryDemandsContext : DemandsContext
    {
        public InMemoryDemandsContext(DbContextOptions<InMemoryDemandsContext> options)
            : base(options)
        {

        }
        public InMemoryDemandsContext() : base()
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The base model is built first, so the key and index calls below add to it or
            // override it.
            base.OnModelCreating(modelBuilder);

            modelBuilder.Entity<DocumentAccessHistoryItemRecord>().HasKey(x => x.Id);
            modelBuilder.Entity<DocumentAccessHistoryItemRecord>().HasIndex(x => new { x.DocumentId, x.Time });

            modelBuilder.Entity<DocumentNotificationSettingsRecord>().HasIndex(e => e.DocumentId);
            modelBuilder.Entity<DocumentNotificationSettingsRecord>().HasKey(x => x.Id);     // Fix InMemory DB error
        }
    }

    public class InMemoryNoTrackingDemandsContext : NoTrackingDemandsContext
    {
        public InMemoryNoTrackingDemandsContext(DbContextOptions<InMemoryNoTrackingDemandsContext> options) 
            : base(options)
        {
        }
    }


    public class InMemoryStorageModule : IModule
    {
        private readonly DemandsConfiguration _configuration;

        public InMemoryStorageModule(DemandsConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void RegisterServices(IServiceCollection services)
        {
            if (_configuration.DemandsConnectionString.ProviderIs("inmemory"))
            {
                services.AddDbContext<DemandsContext, InMemoryDemandsContext>(dbContextOptions => {
                    // Both registrations use the database name "Demands", so both context types
                    // read and write one shared store. If one name changed, what one context saves
                    // would be invisible to the other.
                    dbContextOptions.UseInMemoryDatabase("Demands");
                    dbContextOptions.AddInterceptors(WithHintInterceptor.Instance);
                }, ServiceLifetime.Scoped, ServiceLifetime.Scoped);
                services.AddDbContext<NoTrackingDemandsContext, InMemoryNoTrackingDemandsContext>(dbContextOptions => {
                    dbContextOptions.UseInMemoryDatabase("Demands");
                    dbContextOptions.AddInterceptors(WithHintInterceptor.Instance);
                    // This sets no-tracking as the default for queries on this context, so
                    // returned entities are not tracked unless a query asks for tracking.
                    dbContextOptions.UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
                }, ServiceLifetime.Scoped, ServiceLifetime.Scoped);



                services.AddHangfire(x => x.UseInMemoryStorage(new InMemoryStorageOptions()));
                services.AddSingleton<IChangeHandler, InMemoryHangfireScheduleJobChangeHandler>();

                // Registered as scoped, but the service keeps its counters and reservations in
                // static fields, so reserved numbers carry over between scopes for the life of the
                // process.
                services.AddScoped<IDocumentNumberDataService, InMemoryDocumentNumberDataService>();
            }
        }
    }
}
