/*
 * Defines the Entity Framework model for the Demands storage on top of ASP.NET Core Identity with
 * Guid keys. It exposes a DbSet for each stored record type, then builds the model in a fixed
 * order. First the per-entity mapping classes and explicit table names are applied. Next "Record"
 * is stripped from table names, and after that Identity's base configuration runs. Finally the
 * Identity tables are renamed. A derived context supplies the DbContextOptions, which include the
 * database provider.
 */
using System;
using System.Linq.Expressions;
using Demands.Core.Configuration;
using Demands.Services;
using Microsoft.EntityFrameworkCore;
using Demands.Storage.Model;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Demands.Storage.Mappings;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Solo.Toolbox;
using Demands.Storage.Model.Discussion;
using Solo.Toolbox.Extensions;

namespace Demands.Storage
{
    /// <summary>
    /// This class is abstract, so only a derived type can be created; Identity's user entity is
    /// replaced here by UserRecord.
    /// </summary>
    public abstract class DemandsContext : IdentityDbContext<UserRecord, Microsoft.AspNetCore.Identity.IdentityRole<Guid>, Guid>
    {
        /// <summary>
        /// Each property calls Set&lt;T&gt;() on every access and keeps no state of its own. EF
        /// still discovers these properties, and their names become the default table names, for
        /// example "Documents".
        /// </summary>
        public DbSet<DocumentRecord> Documents => Set<DocumentRecord>();
        public DbSet<DocumentTypeConfigurationRecord> DocumentTypeConfigurations => Set<DocumentTypeConfigurationRecord>();

        public DbSet<DocumentHistoryItemRecord> DocumentHistoryItems => Set<DocumentHistoryItemRecord>();

        public DbSet<DocumentSnapshotRecord> DocumentSnapshots => Set<DocumentSnapshotRecord>();

        public DbSet<ProfileHistoryItemRecord> ProfileHistoryItems => Set<ProfileHistoryItemRecord>();

        public DbSet<DiscussionMessageRecord> DiscussionMessages => Set<DiscussionMessageRecord>();
        public DbSet<DiscussionMessageReadoutRecord> DiscussionMessageReadouts => Set<DiscussionMessageReadoutRecord>();

        public DbSet<DiscussionMessageReceiverRecord> DiscussionMessageReceivers => Set<DiscussionMessageReceiverRecord>();
        public DbSet<TagRecord> Tags => Set<TagRecord>();
        public DbSet<DocumentRelationRecord> DocumentRelations => Set<DocumentRelationRecord>();
        public DbSet<DocumentTypeRecord> DocumentTypes => Set<DocumentTypeRecord>();
        public DbSet<DocumentDiffSnapshotRecord> DocumentDiffSnapshots => Set<DocumentDiffSnapshotRecord>();
        public DbSet<DocumentCorrectionRecord> DocumentCorrections => Set<DocumentCorrectionRecord>();
        public DbSet<RegistryRecord> Registries => Set<RegistryRecord>();

        public DbSet<SearchQueryRecord> SearchQueries => Set<SearchQueryRecord>();
        public DbSet<SectionRecord> Sections => Set<SectionRecord>();
        public DbSet<UserSettingsRecord> UserSettings => Set<UserSettingsRecord>();
        public DbSet<CommandDraftRecord> CommandDrafts => Set<CommandDraftRecord>();
        public DbSet<DeclensionCorrectionRecord> DeclensionCorrections => Set<DeclensionCorrectionRecord>();
        public DbSet<RefreshTokenRecord> RefreshTokens => Set<RefreshTokenRecord>();
        public DbSet<DocumentAccessHistoryItemRecord> DocumentAccessHistory => Set<DocumentAccessHistoryItemRecord>();
        public DbSet<Model.Discussion.DocumentNotificationSettingsRecord> DocumentNotificationSettings => Set<Model.Discussion.DocumentNotificationSettingsRecord>();

        public DbSet<PasswordHistoryItemRecord> PasswordHistoryItems => Set<PasswordHistoryItemRecord>();

        public DbSet<Model.PeriodicDocumentRecord> PeriodicDocuments => Set<Model.PeriodicDocumentRecord>();


        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfiguration(new DocumentHistoryItemMapping());
            modelBuilder.ApplyConfiguration(new DocumentTypeConfigurationMapping());
            modelBuilder.ApplyConfiguration(new DocumentSnapshotMapping());
            modelBuilder.ApplyConfiguration(new DocumentMapping());
            modelBuilder.ApplyConfiguration(new DiscussionMessageMapping());
            modelBuilder.ApplyConfiguration(new DocumentRelationMapping());
            modelBuilder.ApplyConfiguration(new DocumentTypeMapping());
            modelBuilder.ApplyConfiguration(new UserSettingsMapping());
            modelBuilder.ApplyConfiguration(new DeclensionCorrectionMapping());
            modelBuilder.ApplyConfiguration(new RefreshTokenMapping());
            modelBuilder.ApplyConfiguration(new DocumentAccessHistoryItemMapping());
            modelBuilder.ApplyConfiguration(new DocumentNotificationSettingsMapping());
            modelBuilder.ApplyConfiguration(new RegistryMapping());
            modelBuilder.ApplyConfiguration(new PasswordHistoryItemMapping());
            modelBuilder.ApplyConfiguration(new UserMapping());
            modelBuilder.ApplyConfiguration(new ProfileHistoryItemMapping());


            // This explicit name keeps its "Record" suffix, because the renaming loop below skips
            // it by name.
            modelBuilder.Entity<ProfileHistoryItemRecord>()
                .ToTable("ProfileHistoryItemRecords");


            modelBuilder.Entity<DiscussionMessageReceiverRecord>()
                .ToTable("DiscussionMessageReceivers");

            modelBuilder.Entity<DiscussionMessageReadoutRecord>()
                .ToTable("DiscussionMessageReadouts");

            modelBuilder.Entity<DiscussionMessageRecord>()
                .ToTable("DiscussionMessages");

            // The loop removes every occurrence of "Record" from each table name. For example, a
            // type whose table would be "RefreshTokenRecord" ends up as "RefreshToken". Names
            // already lacking "Record", such as "DiscussionMessages", are left unchanged. The
            // three listed tables keep their names exactly. This loop must run after the mappings
            // above so it sees their names. It also runs before base.OnModelCreating, so
            // Identity's own tables are not renamed here.
            foreach (var entity in modelBuilder.Model.GetEntityTypes())
            {
                var entityTableName = entity.GetTableName();
                if (!entityTableName.In(
                    "DocumentListIndexRecords", "DocumentLocalContextRecords",
                    "ProfileHistoryItemRecords"))
                {
                    entity.SetTableName(entityTableName.Replace("Record", ""));
                }
            }

            // Identity's base configuration assigns its own table names to the user, role, claim,
            // login and token entities. Because of that, the renames below must come after this
            // call, or they would be overwritten.
            base.OnModelCreating(modelBuilder);

            // The Identity tables get short names without a prefix. Changing any of these names
            // changes the table that the model expects in the database.
            modelBuilder.Entity<UserRecord>()
                .ToTable("Users");

            modelBuilder.Entity<IdentityRole<Guid>>()
                .ToTable("Roles");
            modelBuilder.Entity<IdentityUserRole<Guid>>()
                .ToTable("UsersRoles");
            modelBuilder.Entity<IdentityRoleClaim<Guid>>()
                .ToTable("RoleClaims");
            modelBuilder.Entity<IdentityUserClaim<Guid>>()
                .ToTable("UserClaims");
            modelBuilder.Entity<IdentityUserLogin<Guid>>()
                .ToTable("UserLogins");
            modelBuilder.Entity<IdentityUserToken<Guid>>()
                .ToTable("UserTokens");


        }

        /// <summary>
        /// The options carry the provider and connection that EF uses for this context.
        /// </summary>
        public DemandsContext(DbContextOptions options) : base(options)
        {
        }


        /// <summary>
        /// Without options, the base DbContext must get its configuration from OnConfiguring. The
        /// Obsolete attribute makes every use of this constructor raise a compiler warning.
        /// </summary>
        [Obsolete("Используйте из IoC контейнера")]
        public DemandsContext() : base()
        {

        }

    }
}
