/*
 * Runs the web program twice as a separate dotnet process on PostgreSQL and checks that a text
 * rendering of sections, tabs and search hits is identical after the restart. ServerProcess picks
 * a free port and passes connection settings through environment variables. It polls until sign-in
 * and a user read succeed, and kills the process tree on dispose. Read turns sections, suggestions
 * and two searches into lines, so one string comparison covers them all. Both databases are
 * dropped in finally.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using Demands.Core.Model;
using Demands.Mobile;
using Demands.Mobile.DTO.User;
using Demands.Tests.Application;
using Demands.Tests.Web;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace Demands.Tests.Storage;

/// <summary>
/// The program started as its own process on PostgreSQL (storage and search index, each in a fresh
/// database), stopped and started again: the sections, their tabs and what a search finds stay.
/// </summary>
public class PostgreSqlRestartTests
{
    [Fact]
    public async Task Restart_KeepsSectionsTabsAndSearchResults()
    {
        // Without DEMANDS_TEST_POSTGRES the test returns at once. The variable holds a server
        // connection string with no database, to which each Database= part is appended.
        var server = Environment.GetEnvironmentVariable("DEMANDS_TEST_POSTGRES");
        if (server == null)
            return;

        // One suffix names both databases, so runs do not collide and cleanup knows both names.
        var suffix = Guid.NewGuid().ToString("N");
        var storage = server + ";Database=demands_restart_" + suffix;
        var search = "demands_search_" + suffix;
        // Only the search database is created here. The storage one is only named in the
        // connection string, and both are dropped in finally.
        await Execute(server, $"CREATE DATABASE \"{search}\"");
        try
        {
            Guid id;
            string before;
            using (var program = await ServerProcess.Start(storage, server + ";Database=" + search))
            {
                var web = await program.SignIn();
                id = await web.CreateDocument("О ремонте кондиционеров");
                // The first section of the first aggregated profile is edited to keep only two
                // suggested token definitions, a change the restart must preserve.
                var section = (string)(await web.Get("api/v2/user/Get"))["aggregatedProfiles"]![0]!["sections"]![0];
                var edit = await web.Get($"api/v2/section/GetForEdit?id={section}");
                edit["suggestedTokenDefinitions"] = new JArray(edit["suggestedTokenDefinitions"]!.Take(2));
                await web.Post("api/v2/section/Edit", SectionTabTests.Json(edit));
                // Search indexing may lag, so Read is repeated until the last two lines, the word
                // search and the drafts tab, both show the title.
                before = await SectionTabTests.Eventually(() => program.Read(web, id), x => x.EndsWith("\nО ремонте кондиционеров\nО ремонте кондиционеров"));
                Assert.EndsWith("\nО ремонте кондиционеров\nО ремонте кондиционеров", before);
            }

            // The second process reuses both databases, and its rendering must match the first
            // exactly.
            using (var program = await ServerProcess.Start(storage, server + ";Database=" + search))
                Assert.Equal(before, await program.Read(await program.SignIn(), id));
        }
        finally
        {
            // Pools are cleared and WITH (FORCE) ends remaining sessions, so open connections do
            // not block the drops.
            NpgsqlConnection.ClearAllPools();
            await Execute(server, $"DROP DATABASE IF EXISTS \"{search}\" WITH (FORCE)");
            await Execute(server, $"DROP DATABASE IF EXISTS \"demands_restart_{suffix}\" WITH (FORCE)");
        }
    }

    private static async Task Execute(string server, string sql)
    {
        // Statements run on the postgres database, since a database cannot be dropped while
        // connected to it.
        await using var connection = new NpgsqlConnection(server + ";Database=postgres");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        await command.ExecuteNonQueryAsync();
    }

    /// <summary>The server program in its own process, as the README starts it, on a free port.</summary>
    private sealed class ServerProcess : IDisposable
    {
        private readonly Process _process;
        private readonly string _url;

        private ServerProcess(Process process, string url)
        {
            _process = process;
            _url = url;
        }

        public static async Task<ServerProcess> Start(string storage, string search)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();

            var start = new ProcessStartInfo("dotnet", "Demands.Web.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true };
            // Urls and BaseUrl get the address without its trailing slash. _url keeps the slash
            // for HttpClient's BaseAddress, under which relative paths resolve.
            start.Environment["Urls"] = start.Environment["BaseUrl"] = url.TrimEnd('/');
            start.Environment["DemandsConnectionString__Provider"] = start.Environment["SearchEngineConnectionString__Provider"] = "postgresql";
            start.Environment["DemandsConnectionString__ConnectionString"] = storage;
            start.Environment["SearchEngineConnectionString__ConnectionString"] = search;
            var program = new ServerProcess(Process.Start(start)!, url);
            // Redirected output is drained continuously by an empty handler, so the child does not
            // block on a full pipe.
            program._process.OutputDataReceived += (_, _) => { };
            program._process.BeginOutputReadLine();

            try
            {
                // Until every start-up task has run, the start-up gate answers with its page.
                for (var i = 0; ; i++)
                {
                    try
                    {
                        await (await program.SignIn()).Get("api/v2/user/Get");
                        return program;
                    }
                    catch (Exception e) when (i < 240 && !program._process.HasExited && e is HttpRequestException or Xunit.Sdk.XunitException or Newtonsoft.Json.JsonReaderException)
                    {
                        await Task.Delay(500);
                    }
                }
            }
            catch
            {
                // A failed start kills the process before the error propagates.
                program.Dispose();
                throw;
            }
        }

        public async Task<ApplicationClient> SignIn()
        {
            // The default handler keeps the login cookie, so calls through this client run as
            // sidorov.
            var http = new HttpClient { BaseAddress = new Uri(_url) };
            (await http.PostAsJsonAsync("butler/host/login", new { login = "sidorov", password = "sidorov" })).EnsureSuccessStatusCode();
            return new ApplicationClient(http);
        }

        /// <summary>
        /// sidorov's sections with their suggestions and tabs (through the mobile client), and the
        /// titles a word search and his drafts tab find of the document.
        /// </summary>
        public async Task<string> Read(ApplicationClient web, Guid id)
        {
            // The mobile client signs in on its own and supplies section and tab names. The
            // suggestion names come from the web API's edit view.
            var mobile = new DemandsClientMobileService(c => c.ConnectToHost(_url));
            await mobile.Auth.Login(new UserLoginMobileDTO { Login = "sidorov", Password = "sidorov" });
            var sections = (await mobile.Users.Get()).AggregatedProfiles.Single().Sections;
            var lines = new List<string>();
            foreach (var section in sections)
            {
                var edit = await web.Get($"api/v2/section/GetForEdit?id={section.Id}");
                lines.Add($"{section.Name}: {string.Join(", ", section.Tabs.Select(x => x.Name))}; {string.Join(", ", edit["suggestedTokenDefinitions"]!.Select(x => x["name"]))}");
            }

            var word = await web.Post("api/v2/section/GetTextToken", new { term = "кондиционеров" });
            // There are two searches: all documents with the word token, and the drafts tab with
            // no tokens. Each adds a line holding the document's title if found, or an empty line
            // if not.
            foreach (var (tab, tokens) in new[] { (WellKnownSection.All.AllDocumentsTabId, new JArray(word)), (sections.SelectMany(x => x.Tabs).Single(x => x.Name == "Черновики").Id, new JArray()) })
            {
                var found = await web.Post("api/v2/section/SearchDocuments", new { tabId = tab, skip = 0, count = 100, tokens = SectionTabTests.Json(tokens) });
                lines.Add(string.Join(", ", found.Where(x => (Guid)x["id"] == id).Select(x => (string)x["title"])));
            }

            return string.Join("\n", lines);
        }

        public void Dispose()
        {
            // The whole tree is killed only if it is still running. The wait ensures the process
            // has exited before it is disposed.
            if (!_process.HasExited)
                _process.Kill(entireProcessTree: true);
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
