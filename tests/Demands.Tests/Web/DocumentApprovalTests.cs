/*
 * Follows a memo from the public API to a live push to the chief and into the mobile tabs, and
 * checks the Hangfire jobs that notify about documents. ListenToPushes signs in over HTTP, takes
 * the bearer token and opens a SignalR connection through the test server's WebSocket client. It
 * writes each NotifyNewMessage payload to a channel that the test reads with a timeout. The job
 * test registers a completion source under a new key in the static Notices map, schedules
 * SendNotice with that key as a child of a triggered recurring-job run, and waits for Hangfire to
 * call it.
 */
using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Channels;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Mobile;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Search;
using Demands.Services.Types.Factories;
using Demands.Tests.Application;
using Demands.Tests.Services;
using Hangfire;
using Hangfire.Storage;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

/// <summary>A memo sent to approval, and the background jobs that notify about documents.</summary>
[Collection(DemandsAppCollection.Name)]
public class DocumentApprovalTests(DemandsApp app)
{
    /// <summary>
    /// Route prefix of the public document API. Commands go in as JSON strings posted to
    /// ExecuteCommand.
    /// </summary>
    private const string Api = "public/api/v3/DocumentApiService/";
    private static readonly Guid SidorovId = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");
    private static readonly Guid IvanovAppointmentId = Guid.Parse("0a000000-0000-4000-8000-00000000012d");
    /// <summary>
    /// Static because Hangfire calls SendNotice as a static method with only the key as its
    /// argument. The test and the job meet through this map.
    /// </summary>
    private static readonly ConcurrentDictionary<Guid, TaskCompletionSource> Notices = new();

    [Fact]
    public async Task Memo_SentToApproval_IsPushedToTheChief_AndListedForHimAndAsSent()
    {
        await app.StartedAsync();
        // Unbounded, so the hub callback never waits for the test to read.
        var pushes = Channel.CreateUnbounded<JsonElement>();
        await using var hub = await ListenToPushes("sidorov", pushes.Writer);

        // kuznetsova's memo goes to her chief sidorov first, then to its receiver ivanov.
        // The public API takes a command as a JSON string.
        var kuznetsova = await ApplicationClient.SignIn(app, "kuznetsova");
        // The blank for the demand type carries its own documentId and profileId, and the later
        // send command reuses both.
        var blank = await kuznetsova.Get($"{Api}GetBlank?documentTypeId={DemandTypeFactory.DocumentTypeId}");
        blank["title"] = "О проверке огнетушителей";
        // Receivers in the public API are given directly by appointment id, not wrapped as they
        // are on the web.
        blank["receivers"] = new JArray(new JObject { ["id"] = IvanovAppointmentId });
        await kuznetsova.Post($"{Api}ExecuteCommand", blank.ToString());
        var id = (Guid)blank["documentId"];
        var send = new JObject { ["type"] = "SendToApprovementDemandCommandApiDTO", ["documentId"] = id, ["profileId"] = blank["profileId"] };
        await kuznetsova.Post($"{Api}ExecuteCommand", send.ToString());

        // Counter pushes (with no document) come on the same hub.
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        // Pushes are read until one carries a documentId string that parses to this memo's id, and
        // the others are skipped. If none comes within 30 seconds, the token cancels the wait.
        var push = await pushes.Reader.ReadAllAsync(timeout.Token).FirstAsync(x => x.TryGetProperty("documentId", out var document) && Guid.TryParse(document.GetString(), out var documentId) && documentId == id, timeout.Token);
        // sidorov has no domain login: the notification center knows him by his e-mail.
        Assert.Equal("sidorov@example.org", push.GetProperty("receiverLogin").GetString());

        var author = await app.Mobile("kuznetsova");
        // The author's Sent tab is reread until the memo's id is listed.
        Assert.Contains(id, await SectionTabTests.Eventually(() => Tab(author, "Отправленные"), ids => ids.Contains(id)));
        Assert.DoesNotContain(id, await Tab(author, "Черновики"));
        var chief = await app.Mobile("sidorov");
        Assert.Contains(id, await SectionTabTests.Eventually(() => Tab(chief, "На рассмотрении"), ids => ids.Contains(id)));
        // The chief accepts using the command from his own details, which shows the memo can be
        // acted on by him.
        await chief.DocumentDetails.ExecuteCommand((await chief.DocumentDetails.GetDetails(id)).Commands.OfType<AcceptDocumentCommandMobileDTO>().Single());
    }

    [Fact]
    public async Task ExpiredDeadlineNotification_IsARecurringJob_WhoseNoticesRunAfterItsRun()
    {
        await app.StartedAsync();
        // The ids of the recurring jobs are read from Hangfire's current storage and compared as
        // sets with the two names.
        using (var connection = Hangfire.JobStorage.Current.GetConnection())
            Assert.Superset(new HashSet<string> { "CreatePeriodicDocument", "SendExpiredDeadlineNotification" }, connection.GetRecurringJobs().Select(x => x.Id).ToHashSet());

        // Each employee's notice is a child job of the run, as the job schedules it.
        var run = RecurringJob.TriggerJob("SendExpiredDeadlineNotification");
        var notice = Guid.NewGuid();
        // The completion source is registered before the job is scheduled, so SendNotice finds its
        // key.
        var sent = Notices.GetOrAdd(notice, _ => new TaskCompletionSource());
        // The child job is scheduled through the program's own job storage as sidorov, then saved.
        await ServiceContext.As(app, SidorovId, async _ =>
        {
            Demands.Core.Data.API.JobStorage.ScheduleJob(new ScheduleJobChange { ParentJobId = run, MethodCall = () => SendNotice(notice) });
            await ChangeStorage.SaveChanges();
            return 0;
        });
        // Waits up to 30 seconds for Hangfire to run the child after its parent. A timeout throws
        // and fails the test.
        await sent.Task.WaitAsync(TimeSpan.FromSeconds(30));
    }

    public static Task SendNotice(Guid notice)
    {
        // TrySetResult lets a repeated call for the same key pass without throwing.
        Notices[notice].TrySetResult();
        return Task.CompletedTask;
    }

    private async Task<HubConnection> ListenToPushes(string login, ChannelWriter<JsonElement> pushes)
    {
        var signIn = await app.CreateClient().PostAsJsonAsync("butler/host/login", new { login, password = login });
        var token = (await signIn.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("token").GetString();
        var sockets = app.Server.CreateWebSocketClient();
        // The token goes as an Authorization header on the WebSocket upgrade request.
        sockets.ConfigureRequest = request => request.Headers.Authorization = $"Bearer {token}";
        var hub = new HubConnectionBuilder()
            .WithUrl(new Uri(app.Server.BaseAddress, "serverHub"), HttpTransportType.WebSockets, o =>
            {
                // Negotiation is skipped because WebSockets is the only transport, and the socket
                // comes from the in-memory server, not the network.
                o.SkipNegotiation = true;
                o.WebSocketFactory = async (context, ct) => await sockets.ConnectAsync(context.Uri, ct);
            })
            .Build();
        // Each push is written without waiting. On an unbounded channel, TryWrite fails only after
        // the writer is completed.
        hub.On<JsonElement>("NotifyNewMessage", x => pushes.TryWrite(x));
        await hub.StartAsync();
        return hub;
    }

    private static async Task<List<Guid>> Tab(DemandsClientMobileService mobile, string name)
    {
        // The tab is looked up by display name across every section of the user's single
        // aggregated profile. Single throws if the name is missing or appears twice.
        var tab = (await mobile.Users.Get()).AggregatedProfiles.Single().Sections.SelectMany(x => x.Tabs).Single(x => x.Name == name);
        // Only the first 100 documents of the tab are read.
        return (await mobile.Sections.SearchDocuments(new ListSearchOptionsMobileDTO { TabId = tab.Id, Count = 100 })).Select(x => x.Id).ToList();
    }
}
