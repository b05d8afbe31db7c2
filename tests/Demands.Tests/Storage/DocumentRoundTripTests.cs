/*
 * Saves documents through the program's storage layer and reads them back, in three ways. The
 * in-memory test runs the static DocumentStorage and ChangeStorage inside a job context, so they
 * resolve through a scope of the started app. The PostgreSQL test creates a throw-away database
 * and builds its own service provider from the storage modules. It runs the migration and mapper
 * start-up tasks on it, saves one change list and reads the document and its history back. The two
 * share process-wide state with the app (the job context accessor, the static mapper), and each
 * test puts that state back in a finally block. The last test drives the document patch provider
 * directly with a counting prepatch.
 */
using Demands.Application;
using Demands.Common;
using Demands.Core;
using Demands.Core.Converters.Modules;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Storage;
using Demands.Storage.EF.PostgreSql;
using Demands.Storage.Patches;
using Demands.Tests.Web;
using Demands.Web.Common;
using Demands.Web.Common.Startup.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Npgsql;

namespace Demands.Tests.Storage;

/// <summary>
/// A document stored through the data services is read back: on the program's own in-memory store,
/// and on a fresh PostgreSQL database migrated by the program's migration.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class DocumentRoundTripTests(DemandsApp app)
{
    [Fact]
    public async Task InMemory_DocumentSavedThroughDocumentStorage_IsReadBack()
    {
        await app.StartedAsync();
        // The type id is filled in inside the job at 124, where the document type provider can be
        // resolved.
        var dto = NewDocument(Guid.Empty);

        // As a background job of the program does: the storage API resolves through the job's scope.
        await InJob(async services =>
        {
            // Any registered type will do; the read-back compares the type id, so the same value
            // must survive the round trip.
            dto.TypeId = services.GetRequiredService<IDocumentTypeProvider>().GetAllTypes().First().Id;
            // The update only records the change; nothing reaches the store until SaveChanges
            // commits it in the same job.
            DocumentStorage.Update(dto);
            await ChangeStorage.SaveChanges();
        });

        // A second job gets a new scope, so the read goes through the storage again instead of
        // through objects held by the first job's scope.
        await InJob(async _ =>
        {
            var document = await DocumentStorage.Get(dto.Id);
            Assert.NotNull(document);
            // The read-back document exposes its number as a non-string value, so it is turned
            // into text to compare with the number that was sent.
            Assert.Equal((dto.Title, dto.Text, dto.Number, dto.TypeId), (document.Title, document.Text, document.Number.ToString(), document.Type.Id));
            // The lookup by number only finds this document if the number is unique in the shared
            // store, which NewDocument's random suffix provides.
            Assert.Equal(dto.Id, await DocumentStorage.GetIdByNumber(dto.Number));
        });
    }

    [Fact]
    public async Task PostgreSql_MigratedFreshDatabase_StoresAndReadsBackADocument()
    {
        // The program's start (its process settings, its mapper) is over before this test swaps the mapper.
        await app.StartedAsync();
        // With no server reachable the test returns early and counts as passed.
        var server = PostgreSqlServer();
        if (server == null)
            return;

        // A name unique to each run, so runs never meet a leftover database; the quotes at 148 and
        // 196 keep it a single identifier.
        var database = "demands_test_" + Guid.NewGuid().ToString("N");
        await Execute(server, $"CREATE DATABASE \"{database}\"");
        // The mapper is process-wide: the one built here from the record maps stands in for the
        // program's only during this test.
        var programMaps = Demands.Storage.Mapper.Config;
        // Everything after the database exists sits in the try, so the finally always restores the
        // mapper and drops the database, even when a step fails.
        try
        {
            var config = new DemandsConfiguration();
            // The server string names no database, so the test database is appended to it.
            config.DemandsConnectionString = new() { Provider = "postgresql", ConnectionString = server + $";Database={database}" };
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton(config);
            services.AddSingleton<IJsonSerializer, JsonSerializeService>();
            // Only the storage modules are registered, so the provider holds the data services and
            // the PostgreSQL context without the rest of the program.
            services.AddModules(new StorageModule(), new StorageConvertersModule(), new PostgreSqlStorageModule(config));
            await using var provider = services.BuildServiceProvider();

            // Running the migration with ApplyOnStartup on creates the schema in the empty
            // database; the save at 171 needs those tables.
            await ActivatorUtilities.CreateInstance<DatabaseMigrationStartupTask>(provider, new DatabaseMigrationConfiguration { ApplyOnStartup = true })
                .Run(CancellationToken.None);
            // Builds the mapper from the record maps and puts it in the process-wide slot the
            // existing comment describes; the finally at 193 undoes this.
            await ActivatorUtilities.CreateInstance<AutomapperStartupTask>(provider).Run(CancellationToken.None);

            var dto = NewDocument(Guid.NewGuid());
            // The history item's id also keys the snapshot at 176, and its date matches the
            // document's creation, so the saved record is one consistent creation step.
            var history = new DocumentHistoryItemDataDTO { Id = Guid.NewGuid(), DocumentId = dto.Id, CommandType = "CreateDocumentCommand", CommandJson = "{}", Date = dto.CreateDate };
            using (var scope = provider.CreateScope())
            {
                // IsNew marks the change as an insert; the document, its history and its snapshot
                // go in one change list through the change data service.
                await scope.ServiceProvider.GetRequiredService<IChangeDataService>().Save(new ChangeList
                {
                    new SaveDocumentChange
                    {
                        DocumentId = dto.Id, IsNew = true, ChangedDocument = dto, DocumentHistory = { history },
                        DocumentSnapshots = { new DocumentSnapshotDataDTO { Id = history.Id, DocumentSnapshot = dto } }
                    }
                });
            }

            // A fresh scope, so the read uses a new context and must come from the database.
            using (var scope = provider.CreateScope())
            {
                var documents = scope.ServiceProvider.GetRequiredService<IDocumentDataService>();
                var back = await documents.Get(dto.Id);
                Assert.NotNull(back);
                Assert.Equal((dto.Title, dto.Text, dto.Number, dto.TypeId, dto.State), (back.Title, back.Text, back.Number, back.TypeId, back.State));
                // Exactly one history item must come back, and it is the creation command saved
                // above.
                Assert.Equal("CreateDocumentCommand", Assert.Single(back.History).CommandType);
                Assert.Equal(dto.Id, await documents.GetIdByNumber(dto.Number));
            }
        }
        finally
        {
            // The mapper is put back only when the app had one; the slot was read before the try.
            if (programMaps != null)
                Demands.Storage.Mapper.SetMapper(programMaps);
            // Pooled connections still point at the test database, so clearing the pools lets the
            // drop go through; WITH (FORCE) ends any session that is still open.
            NpgsqlConnection.ClearAllPools();
            await Execute(server, $"DROP DATABASE IF EXISTS \"{database}\" WITH (FORCE)");
        }
    }

    [Fact]
    public async Task RequiredPrepatch_RunsAgainOnTheNextLoad_AfterAFailedPatchTransaction()
    {
        await app.StartedAsync();
        // The prepatch counts its own runs, so the test can see how often the provider applies it.
        var prepatch = new RequiredPrepatch();
        // The provider gets only this one patch, the app's document type factories and a default
        // configuration, so no other patch touches the document.
        var provider = new DocumentMigrationPatchProvider([prepatch], app.Services.GetServices<IDocumentTypeFactory>(),
            new DocumentPatchConfiguration(), NullLogger<IDocumentMigrationPatchProvider>.Instance);
        // The type id belongs to a type the factories know, so the provider can apply patches to
        // this document.
        var dto = new DocumentDataDTO { Id = Guid.NewGuid(), TypeId = DemandTypeFactory.DocumentTypeId };

        // The first load's patches never ran (their transaction failed), so its record is still kept.
        provider.ApplyPrepatches(dto);
        // The second call stands for the next load of the same document; the prepatch must run
        // again.
        provider.ApplyPrepatches(dto);
        Assert.Equal(2, prepatch.Runs);
    }

    /// <summary>
    /// A patch whose prepatch is required and only counts calls, while its main patch does nothing.
    /// </summary>
    private sealed class RequiredPrepatch : DocumentMigrationPatch
    {
        public int Runs;
        public override DateOnly PatchDate => new(2025, 1, 1);
        public override bool IsPrepatchRequired => true;
        public override void ApplyPrepatch(DocumentDataDTO dataDTO) => Runs++;
        protected override void ApplyPatch(Document document, DocumentDataDTO dto) { }
    }

    /// <summary>
    /// Builds an unsaved draft with a fresh id. Its number is a fixed prefix plus a random value
    /// from 1 to 999998 (the upper bound of Next is exclusive), so documents from different tests
    /// in the shared store rarely clash. The create and update times are one fixed value.
    /// </summary>
    private static DocumentDataDTO NewDocument(Guid typeId)
    {
        var now = new DateTime(2026, 12, 14, 10, 0, 0);
        return new DocumentDataDTO
        {
            Id = Guid.NewGuid(), TypeId = typeId, Title = "Служебная записка", Text = "О закупке бумаги",
            Number = "2612." + Random.Shared.Next(1, 999999), State = DocumentState.Draft, CreateDate = now, UpdateDate = now,
        };
    }

    /// <summary>
    /// Points the app-wide job context accessor at a new scope for the length of the job. The
    /// finally clears it before the scope is disposed, so no later code resolves through a dead
    /// scope.
    /// </summary>
    private async Task InJob(Func<IServiceProvider, Task> job)
    {
        var accessor = app.Services.GetRequiredService<JobContextAccessor>();
        using var scope = app.Services.CreateScope();
        accessor.JobContext = new JobContext { JobId = nameof(DocumentRoundTripTests), ServiceProvider = scope.ServiceProvider };
        try
        {
            await job(scope.ServiceProvider);
        }
        finally
        {
            accessor.JobContext = null;
        }
    }

    /// <summary>
    /// The server CI starts (DEMANDS_TEST_POSTGRES, required there); locally the same default, and
    /// null (test not run) only when no server answers (a server that refuses the sign-in fails the test).
    /// </summary>
    private static string PostgreSqlServer()
    {
        // An explicit server setting always wins, with or without CI.
        var server = Environment.GetEnvironmentVariable("DEMANDS_TEST_POSTGRES");
        if (server != null)
            return server;
        // In CI a missing setting fails the test instead of letting it skip.
        Assert.False(string.Equals(Environment.GetEnvironmentVariable("CI"), "true", StringComparison.OrdinalIgnoreCase),
            "DEMANDS_TEST_POSTGRES must name the PostgreSQL server in CI");

        // The local default expected when no setting is given.
        server = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";
        // With Timeout=3, an absent server shows up as a connection error within about three
        // seconds. The filter lets PostgresException, which the server itself returns (for example
        // a refused sign-in), escape and fail the test; only connection errors give null.
        try
        {
            using var connection = new NpgsqlConnection(server + ";Timeout=3");
            connection.Open();
            return server;
        }
        catch (NpgsqlException e) when (e is not PostgresException)
        {
            return null;
        }
    }

    /// <summary>
    /// Runs one statement on the server's postgres database, because the test database cannot be
    /// created or dropped over a connection to itself.
    /// </summary>
    private static async Task Execute(string server, string sql)
    {
        await using var connection = new NpgsqlConnection(server + ";Database=postgres");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        await command.ExecuteNonQueryAsync();
    }
}
