/*
 * SQL Server-specific EF Core contexts. The tracking context takes the base model and changes how
 * two record tables are physically ordered, while the no-tracking context only passes its typed
 * options to its base.
 */
using Demands.Storage.Model;
using Demands.Storage.Model.Discussion;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.EF.SqlServer
{
    public class SqlServerDemandsContext : DemandsContext
    {
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The base model is built first, so the key and index settings below are applied on
            // top of it.
            base.OnModelCreating(modelBuilder);
            // SQL Server allows only one clustered index per table, so the primary key is made
            // nonclustered to free the clustered slot for the index on the next line.
            modelBuilder.Entity<DocumentAccessHistoryItemRecord>().HasKey(x => x.Id).IsClustered(false);
            // Clustering on (DocumentId, Time) stores each document's history rows together, in
            // time order.
            modelBuilder.Entity<DocumentAccessHistoryItemRecord>().HasIndex(x => new { x.DocumentId, x.Time }).IsClustered();
            modelBuilder.Entity<DocumentNotificationSettingsRecord>().HasIndex(e => e.DocumentId).IsClustered();
            modelBuilder.Entity<DocumentNotificationSettingsRecord>().HasKey(x => x.Id).IsClustered(false);
        }

        public SqlServerDemandsContext(DbContextOptions<SqlServerDemandsContext> options) : base(options)
        {
        }

        public SqlServerDemandsContext()
        {
        }
    }

    public class SqlServerNoTrackingDemandsContext : NoTrackingDemandsContext
    {
        public SqlServerNoTrackingDemandsContext(DbContextOptions<SqlServerNoTrackingDemandsContext> options) : base(options)
        {
        }
    }
}
