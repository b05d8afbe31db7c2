/*
 * Drives memos through their approval and work stages and checks, after each step, which section
 * tabs list them on the web, mobile and tablet APIs. kuznetsova drafts and sends each memo through
 * the public API (Draft, SendMemo, Execute), and later steps use each user's mobile or tablet
 * client. Tab looks up a tab's id by name in the mobile profile, and Lists queries the web search
 * with that id. Lists polls through Eventually because listing lags behind commands. Further tests
 * cover the drafts tab filter, saved word searches and the unread-discussion status, which is
 * checked directly against the search engine.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Mobile;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Search;
using Demands.Mobile.DTO.User;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;
using Demands.Services.Types.Factories;
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Command.Document;
using Demands.Tablet.DTO.Search;
using Demands.Tests.Application;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

/// <summary>
/// The section tabs list what their names say, through the search index: a memo kuznetsova sends to
/// ivanov is approved first by her chief sidorov, then taken in work by ivanov. Saved searches keep
/// their words.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class SectionTabTests(DemandsApp app)
{
    /// <summary>
    /// Base path of the public API; Draft, SendMemo and Execute put it in front of every call.
    /// </summary>
    private const string Api = "public/api/v3/DocumentApiService/";
    private const string IvanovAppointment = "0a000000-0000-4000-8000-00000000012d";
    private static readonly Guid Sidorov = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");
    private static readonly Guid Kuznetsova = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");
    private static readonly Guid SidorovAppointment = Guid.Parse("0a000000-0000-4000-8000-00000000012f");

    [Fact]
    public async Task Memo_MovesThroughItsApproversTabs_OnWebMobileAndTablet()
    {
        var sidorov = await app.Mobile("sidorov");
        var countedBefore = (await Tab(sidorov, "На рассмотрении")).Counter;
        // Due today: overdue as soon as it is in work.
        var id = await SendMemo("О ремонте кондиционера", DateTime.Today);

        // The counter is read before the memo is sent, so the check is relative to whatever is
        // already in the tab. Eventually returns its last read even on timeout, hence the assert
        // that follows.
        var consideration = await Eventually(() => Tab(sidorov, "На рассмотрении"), x => x.Counter == countedBefore + 1);
        Assert.Equal(countedBefore + 1, consideration.Counter);
        Assert.True(await Lists("sidorov", "На рассмотрении", id));
        Assert.Contains(await sidorov.Sections.SearchDocuments(new ListSearchOptionsMobileDTO { TabId = consideration.Id, Count = 100 }), x => x.Id == id);
        var tablet = await app.Tablet("sidorov");
        var onSign = (await tablet.Users.Get()).Tabs.Single(x => x.Name == "На подписи").Id;
        Assert.Contains(await tablet.Documents.Search(new DocumentSearchOptionsTabletDTO { TabId = onSign, Count = 100 }), x => x.Id == id);

        await Accept(sidorov, id);
        Assert.True(await Lists("sidorov", "Рассмотренные", id));
        // With expected set to false, Lists waits until the memo leaves the tab, so the false
        // assert holds only once it has gone.
        Assert.False(await Lists("sidorov", "На рассмотрении", id, false));
        Assert.True(await Lists("ivanov", "На рассмотрении", id));

        var ivanov = await app.Mobile("ivanov");
        await Accept(ivanov, id);
        Assert.True(await Lists("ivanov", "В работе", id));
        Assert.True(await Lists("ivanov", "Просроченные", id));
        // The overdue notice links to the expired documents search: it finds them too.
        var web = await ApplicationClient.SignIn(app, "ivanov");
        var overdue = await web.Get("api/v2/section/GetSearchDocumentOptionsByAlias?alias=expiredDocuments");
        // The alias returns a tab id and tokens, and the tokens are passed back unchanged, turned
        // by Json into the body the web search takes.
        Assert.Contains(await web.Post("api/v2/section/SearchDocuments",
            new { tabId = (Guid)overdue["tabId"], skip = 0, count = 100, tokens = Json(overdue["tokens"]) }), x => (Guid)x["id"] == id);
        Assert.True(await Lists("ivanov", "Рассмотренные", id));
        Assert.False(await Lists("sidorov", "В работе", id, false));

        // ivanov gives the work to sidorov.
        var give = (await ivanov.DocumentDetails.GetDetails(id)).Commands.OfType<SetResponsiblesDocumentCommandMobileDTO>().Single();
        // The single responsible is sidorov's appointment, with AllowImplement set. After this,
        // the memo appears in ivanov's «Поручено» and in sidorov's «В работе».
        give.Responsibles = [new() { Appointment = new AppointmentMobileDTO { Id = SidorovAppointment }, DelegationText = "Прошу исполнить", AllowImplement = true }];
        await ivanov.DocumentDetails.ExecuteCommand(give);
        Assert.True(await Lists("ivanov", "Поручено", id));
        Assert.True(await Lists("sidorov", "В работе", id));
    }

    [Fact]
    public async Task DraftsTabFilter_SuggestsTokensWithTheirTexts_ThatFilterTheTab()
    {
        // There are two drafts: one created on the web with no deadline, and one created through
        // the public API that is due today. This lets the «Сегодня» token be shown to keep the
        // second and drop the first.
        var undated = await (await ApplicationClient.SignIn(app, "kuznetsova")).CreateDocument("О замене ламп");
        var (_, dueToday) = await Draft("О замене штор", DateTime.Today);
        var section = (await (await app.Mobile("kuznetsova")).Users.Get()).AggregatedProfiles.Single().Sections.Single(x => x.Name == "Исходящие");
        var tabId = section.Tabs.Single(x => x.Name == "Черновики").Id;
        var web = await ApplicationClient.SignIn(app, "kuznetsova");

        var filter = await web.Get($"api/v2/section/GetTabFilter?sectionId={section.Id}&tabId={tabId}");
        // Suggested tokens come in groups, each with its values. Single requires exactly one value
        // with this text across all groups.
        var today = filter["suggestedTokens"]!.SelectMany(x => x["values"]!).Single(x => (string)x["text"] == "Сегодня");
        // Polls until the due-today draft appears, since the search reads an index that is filled
        // after the command returns.
        var found = await Eventually(async () => (await web.Post("api/v2/section/SearchDocuments",
            new { tabId, skip = 0, count = 100, tokens = Json(new JArray(today)) })).Select(x => (Guid)x["id"]).ToList(), x => x.Contains(dueToday));
        Assert.Contains(dueToday, found);
        Assert.DoesNotContain(undated, found);
    }

    /// <summary>«Рассмотренные» lists what the approver decided, accepted or rejected.</summary>
    [Fact]
    public async Task ConsideredTab_ListsAcceptedAndRejectedMemos_OnTabletAndWeb()
    {
        var accepted = await SendMemo("О покраске стен", DateTime.Today.AddDays(7));
        var rejected = await SendMemo("О покраске потолка", DateTime.Today.AddDays(7));
        var tablet = await app.Tablet("sidorov");
        await tablet.Documents.ExecuteCommand((await tablet.Documents.Get(accepted)).Commands.OfType<AcceptDemandCommandTabletDTO>().Single());
        var reject = (await tablet.Documents.Get(rejected)).Commands.OfType<RejectDemandCommandTabletDTO>().Single();
        reject.Comment = "Не в этом году";
        await tablet.Documents.ExecuteCommand(reject);

        var considered = (await tablet.Users.Get()).Tabs.Single(x => x.Name == "Рассмотренные").Id;
        // Waits until both memos appear. Other memos sent in this class may be listed too, so
        // Superset checks only that both are contained.
        var listed = await Eventually(async () => (await tablet.Documents.Search(new DocumentSearchOptionsTabletDTO { TabId = considered, Count = 100 })).Select(x => x.Id).ToList(),
            x => x.Contains(accepted) && x.Contains(rejected));
        Assert.Superset(new HashSet<Guid> { accepted, rejected }, listed.ToHashSet());
        Assert.True(await Lists("sidorov", "Рассмотренные", rejected));
        Assert.True(await Lists("sidorov", "Рассмотренные", accepted));
    }

    /// <summary>The discussed status is indexed as the number the unread filter reads (11).</summary>
    [Fact]
    public async Task UnreadDiscussion_IsTheStatusOfWhoHasNotReadTheMessage()
    {
        var id = await SendMemo("О графике отпусков", DateTime.Today.AddDays(7));
        // The document is read as sidorov through the service layer. The discussion is attached
        // only to the returned details object, which the search engine then checks.
        var details = await ServiceContext.As(app, Sidorov, s => s.GetRequiredService<IDocumentService>().GetDetails(id));
        details.Discussion = [new DiscussionMessageInfo { Id = Guid.NewGuid(), SenderProfile = details.Document.AuthorProfile, Receivers = [DiscussionMessageReceiver.All()] }];
        // Builds the token a search would carry for the DocumentUserStatus definition with the
        // UnreadDiscussion value.
        var unread = app.Services.GetRequiredService<ITokenFactory>()
            .Create(app.Services.GetRequiredService<TokenDefinitionProvider>().DocumentUserStatus, DocumentUserStatus.UnreadDiscussion);

        // Runs the check in the given employee's service scope, so GetHolders returns that user's
        // holders. The message goes from the author profile to all receivers.
        Task<bool> Unread(Guid employee) => ServiceContext.As(app, employee, s =>
            Task.FromResult(s.GetRequiredService<ISearchEngine>().Check(details, [unread], s.GetRequiredService<IUserService>().GetHolders())));
        Assert.True(await Unread(Sidorov));
        // The sender has read his own message.
        Assert.False(await Unread(Kuznetsova));
    }

    [Fact]
    public async Task SavedWordSearch_ShowsItsWords_AndFindsWhatTheyFound()
    {
        var id = await SendMemo("О ремонте кондиционеров", DateTime.Today.AddDays(7));
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var overdue = await web.Get("api/v2/section/GetSearchDocumentOptionsByAlias?alias=expiredDocuments");
        // The expired-documents alias points at the all-documents tab with a DocumentUserStatus
        // token first. Find reuses only that tab id, not these tokens.
        Assert.Equal(WellKnownSection.All.AllDocumentsTabId, (Guid)overdue["tabId"]);
        Assert.Equal("DocumentUserStatus", (string)overdue["tokens"]![0]!["name"]);

        // A word of four letters or more has a romanized variant too; the token is the word itself.
        var word = await web.Post("api/v2/section/GetTextToken", new { term = " кондиционеров " });
        Assert.Equal("кондиционеров", (string)word["text"]);
        // Setting isNegative on the returned token makes it exclude documents with this word; the
        // memo lacks the word, so it still passes.
        var printer = await web.Post("api/v2/section/GetTextToken", new { term = "принтер" });
        printer["isNegative"] = true;
        async Task<List<Guid>> Find(JToken tokens) => (await web.Post("api/v2/section/SearchDocuments",
            new { tabId = (Guid)overdue["tabId"], skip = 0, count = 100, tokens = Json(tokens) })).Select(x => (Guid)x["id"]).ToList();
        var found = await Eventually(() => Find(new JArray(word, printer)), x => x.Contains(id));
        Assert.Contains(id, found);

        var saved = await web.Post("api/v2/searchQuery/Create", new { name = "Кондиционеры", tokens = Json(new JArray(word, printer)) });
        var tokens = (await web.Get($"api/v2/searchQuery/Get?id={saved["id"]}"))["tokens"]!;
        // The tokens are ordered by text, so the comparison does not depend on the order in which
        // the saved query returns them.
        Assert.Equal([("кондиционеров", false), ("принтер", true)], tokens.Select(x => ((string)x["text"], (bool)x["isNegative"])).OrderBy(x => x.Item1));
        // Running the saved tokens must give the same ids, in the same order, as the unsaved
        // search.
        Assert.Equal(found, await Find(tokens));
    }

    /// <summary>A JSON body of the web client as the HTTP extensions send it.</summary>
    internal static JsonElement Json(JToken token) => JsonDocument.Parse(token.ToString()).RootElement;

    /// <summary>
    /// Single fails if the user has more than one aggregated profile, or if the name is found in no
    /// section or in several.
    /// </summary>
    private static async Task<TabMobileDTO> Tab(DemandsClientMobileService mobile, string name)
        => (await mobile.Users.Get()).AggregatedProfiles.Single().Sections.SelectMany(x => x.Tabs).Single(x => x.Name == name);

    /// <summary>Whether the web lists the document in the user's tab of that name, once it does as expected.</summary>
    private async Task<bool> Lists(string login, string tab, Guid id, bool expected = true)
    {
        // A mobile session only resolves the tab id; the search itself goes through a web session
        // of the same login.
        var tabId = (await Tab(await app.Mobile(login), tab)).Id;
        var web = await ApplicationClient.SignIn(app, login);
        return await Eventually(async () => (await web.Post("api/v2/section/SearchDocuments",
            new { tabId, skip = 0, count = 100, tokens = Array.Empty<object>() })).Any(x => (Guid)x["id"] == id), x => x == expected);
    }

    /// <summary>
    /// What is read once it is done, or after 30 s: a command's answer comes before the background
    /// jobs that index the document and count it in the tabs have run.
    /// </summary>
    internal static async Task<T> Eventually<T>(Func<Task<T>> read, Func<T, bool> done)
    {
        // Reads up to 151 times, i from 0 to 150, with 150 waits of 200 ms in between: 150 × 200
        // ms = 30 s.
        for (var i = 0; ; i++)
        {
            var value = await read();
            // On timeout the last value is returned rather than an exception being thrown, so
            // callers must assert on it.
            if (done(value) || i == 150)
                return value;
            await Task.Delay(200);
        }
    }

    private static async Task Accept(DemandsClientMobileService mobile, Guid id)
    {
        var details = await mobile.DocumentDetails.GetDetails(id);
        await mobile.DocumentDetails.ExecuteCommand(details.Commands.OfType<AcceptDocumentCommandMobileDTO>().Single());
    }

    /// <summary>kuznetsova writes a memo to ivanov through the public API and sends it.</summary>
    private async Task<Guid> SendMemo(string title, DateTime deadline)
    {
        var (http, id) = await Draft(title, deadline);
        var details = JObject.Parse(await http.GetStringAsync($"{Api}DocumentDetails?documentId={id}"));
        await Execute(http, details["commands"]!.Single(x => (string)x["type"] == "SendToApprovementDemandCommandApiDTO"));
        return id;
    }

    /// <summary>kuznetsova's memo to ivanov, written through the public API: her client and its id.</summary>
    private async Task<(HttpClient, Guid)> Draft(string title, DateTime deadline)
    {
        // The "public" sign-in gives the client used for the API. The same HttpClient is returned
        // so that SendMemo can go on in this session.
        var http = (await ApplicationClient.SignIn(app, "kuznetsova", "public")).Http;
        var blank = JObject.Parse(await http.GetStringAsync($"{Api}GetBlank?documentTypeId={DemandTypeFactory.DocumentTypeId}"));
        blank["title"] = title;
        blank["deadline"] = deadline;
        // The filled blank is itself executed as a command, which saves the draft; its documentId
        // is then the new document's id.
        blank["receivers"] = new JArray(new JObject { ["id"] = IvanovAppointment });
        await Execute(http, blank);
        return (http, (Guid)blank["documentId"]);
    }

    private static async Task Execute(HttpClient http, JToken command)
    {
        // The response body is the assert message, so a failing command shows the server's answer.
        var response = await http.PostAsync($"{Api}ExecuteCommand", JsonContent.Create(command.ToString()));
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
    }
}
