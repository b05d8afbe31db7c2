/*
 * Drives user settings, org search, org groups, the facsimile collector and two refusals through
 * the started program's HTTP APIs, using JSON tokens as the web client does. Most calls go through
 * Send, which puts bare action names under api/v2/user and fails the test on any non-success
 * status. Queries returned by one response, such as the settings query from user/Get, are posted
 * back unchanged. Changes to shared seeded data are either undone or scoped to a newly named
 * group.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text;
using Demands.Core.Model.Documents;
using Demands.Core.Model.WellKnown;
using Demands.Services.Types.Factories;
using Demands.Tests.Application;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

/// <summary>
/// User settings, the org structure search, the facsimile collector and the refusals of the web
/// API, through the started program.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class OrgStructureAndSettingsTests(DemandsApp app)
{
    /// <summary>
    /// Seeded employee ids that the responses are checked against.
    /// </summary>
    private static readonly Guid KuznetsovaId = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");
    private static readonly Guid OrlovaId = Guid.Parse("0a000000-0000-4000-8000-0000000000ce");
    private static readonly Guid SidorovId = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");

    [Fact]
    public async Task UserSettings_MutedDocumentType_IsReadBack()
    {
        var web = await ApplicationClient.SignIn(app, "kuznetsova");
        // The settings query is taken from user/Get and posted back as it is.
        var settings = await Send(web, "ExecuteQuery", (await web.Get("api/v2/user/Get"))["getSettingsQuery"]);
        // The settings response carries its own update command, which is edited and sent back.
        var update = settings["updateUserSettingsCommand"]!;
        // Mutes notifications for the memo document type by its id.
        update["notificationDisabledDocumentTypes"] = new JArray(new JObject { ["id"] = DemandTypeFactory<Document>.DocumentTypeId });
        // The finally empties the muted list again, so the shared app's settings for this user
        // stay as seeded for the other tests.
        try
        {
            await Send(web, "ExecuteCommand", update);

            var muted = (await Send(web, "ExecuteQuery", settings["getSettingsQuery"]))["notificationDisabledDocumentTypes"]!.Single();
            // The muted type comes back with its name resolved.
            Assert.Equal("Служебная записка", (string)muted["name"]);
        }
        finally
        {
            update["notificationDisabledDocumentTypes"] = new JArray();
            await Send(web, "ExecuteCommand", update);
        }
    }

    [Fact]
    public async Task OrgSearch_ByAChosenToken_AndWithNone_ListsPeopleAndUnits()
    {
        var web = await ApplicationClient.SignIn(app, "kuznetsova");
        // The answer groups tokens by definition; the person-name group is picked and its first
        // token used.
        var groups = await web.Post("api/v2/org/SearchTokens", new { term = "Сидоров" });
        var token = groups.Single(x => (string)x["definition"]["name"] == "Person.Name")["tokens"]!.First();

        var found = await Send(web, "api/v2/org/Search", new JObject { ["tokens"] = new JArray(token) });
        Assert.Equal("Сидоров Пётр Олегович", (string)found.Single()["plateRow"]![0]!["title"]);

        // A person left out by a chip of the same definition: «Сидоров, not Кузнецова» is still Сидоров alone.
        var kuznetsova = (await web.Post("api/v2/org/SearchTokens", new { term = "Кузнецова" }))
            .Single(x => (string)x["definition"]["name"] == "Person.Name")["tokens"]!.First();
        // A negative chip excludes the matched person instead of adding them.
        kuznetsova["isNegative"] = true;
        found = await Send(web, "api/v2/org/Search", new JObject { ["tokens"] = new JArray(token, kuznetsova) });
        Assert.Equal("Сидоров Пётр Олегович", (string)found.Single()["plateRow"]![0]!["title"]);

        // An empty body means no tokens, and the result lists both units and people.
        var all = (await Send(web, "api/v2/org/Search", new JObject()))
            .Select(x => (string)x["plateRow"]![0]!["title"]).ToList();
        Assert.Contains("Отдел документооборота", all);
        Assert.Contains("Кузнецова Мария", all);
    }

    /// <summary>
    /// The collectors group is seeded empty; an admin adds sidorov through the web org-group API,
    /// and then sidorov collects kuznetsova's facsimile, which she reads back.
    /// </summary>
    [Fact]
    public async Task Collector_AddedByAnAdmin_ListsEmployees_AndSavesAFacsimile()
    {
        const string collectorApi = "collector/api/v1/OrgStructureClientCollectorService/";
        // A plain test client; it keeps cookies, so the collector login holds for the later calls
        // on it.
        var collector = app.CreateClient();
        (await collector.PostAsJsonAsync("butler/collector/login", new { login = "sidorov", password = "sidorov" })).EnsureSuccessStatusCode();
        var admin = await ApplicationClient.SignIn(app, "ivanov");
        // The admin's profile id, taken from the settings query in user/Get, is sent with every v2
        // request.
        var adminProfile = (string)(await admin.Get("api/v2/user/Get"))["getSettingsQuery"]!["profileId"];

        // Searching the group components returns tokens, which the group edit needs.
        var found = await Send(admin, "ExecuteQuery", new JObject
        {
            ["requestName"] = "SearchOrgGroupComponentsQueryViewDTO", ["profileId"] = adminProfile, ["term"] = "Сидоров", ["type"] = "Employee"
        });
        // Edits the well-known collectors group so its only component is the found employee's
        // token.
        await Send(admin, "ExecuteCommand", new JObject
        {
            ["requestName"] = "EditOrgGroupCommandViewDTO", ["profileId"] = adminProfile,
            ["orgGroup"] = new JObject
            {
                ["id"] = OrgGroups.FacsimileCollectorsId, ["name"] = "Сборщики факсимиле",
                ["components"] = new JArray(new JObject { ["type"] = "Employee", ["tokens"] = new JArray(found[0]!["tokens"]![0]) })
            }
        });

        // The collector API now lists the newly added collector with his post.
        var employees = JArray.Parse(await collector.GetStringAsync(collectorApi + "GetEmployees"));
        Assert.Contains(employees, x => (Guid)x["id"] == SidorovId && (string)x["postName"] == "Начальник отдела");
        // The admin's web sign-in gives no access to the collector API.
        Assert.Equal(HttpStatusCode.Forbidden, (await admin.Http.GetAsync(collectorApi + "GetEmployees")).StatusCode);

        (await collector.PostAsJsonAsync(collectorApi + "SaveFacsimile", new
        {
            employeeId = KuznetsovaId, value = Encoding.UTF8.GetBytes("<svg>К</svg>"), width = 40, height = 15, baseline = 10
        })).EnsureSuccessStatusCode();
        // The facsimile is sent as bytes and read back by its owner as the same text.
        var owner = await ApplicationClient.SignIn(app, "kuznetsova");
        var settings = await Send(owner, "ExecuteQuery", (await owner.Get("api/v2/user/Get"))["getSettingsQuery"]);
        Assert.Equal("<svg>К</svg>", (string)(await Send(owner, "ExecuteQuery", settings["getFacsimileQuery"]))["value"]);
    }

    [Fact]
    public async Task OrgGroup_CreatedByAnAdmin_KeepsItsComponents()
    {
        var admin = await ApplicationClient.SignIn(app, "ivanov");
        var adminProfile = (string)(await admin.Get("api/v2/user/Get"))["getSettingsQuery"]!["profileId"];
        var found = await Send(admin, "ExecuteQuery", new JObject
        {
            ["requestName"] = "SearchOrgGroupComponentsQueryViewDTO", ["profileId"] = adminProfile, ["term"] = "Сидоров", ["type"] = "Employee"
        });
        // A new six-character suffix keeps the name unique, so the search at 704 finds this group
        // alone.
        var name = "Группа " + Guid.NewGuid().ToString("N")[..6];
        await Send(admin, "ExecuteCommand", new JObject
        {
            ["requestName"] = "CreateOrgGroupCommandViewDTO", ["profileId"] = adminProfile,
            ["orgGroup"] = new JObject
            {
                ["name"] = name, ["title"] = name,
                ["components"] = new JArray(new JObject { ["type"] = "Employee", ["tokens"] = new JArray(found[0]!["tokens"]![0]) })
            }
        });

        var group = (await Send(admin, "ExecuteQuery", new JObject
        {
            ["requestName"] = "SearchOrgGroupsQueryViewDTO", ["profileId"] = adminProfile, ["term"] = name, ["count"] = 10
        })).Single();
        // The created group comes back with its single employee component.
        Assert.Equal("Employee", (string)group["components"]!.Single()["type"]);
    }

    /// <summary>
    /// A template the program does not have is a missing item (404, not 500); orlova's impersonator
    /// role gives her no impersonation mode while the licence is invalid.
    /// </summary>
    [Fact]
    public async Task Refusals_UnknownTemplate_AndImpersonationWithoutALicence()
    {
        var author = await ApplicationClient.SignIn(app, "sidorov");
        var id = await author.CreateDocument("Шаблон, которого нет");
        var admin = await ApplicationClient.SignIn(app, "ivanov");
        // Asking for a template that does not exist gives 404.
        var html = await admin.Http.GetAsync($"api/v2/admin/Html?documentId={id}&template=NoSuchTemplate");
        Assert.Equal(HttpStatusCode.NotFound, html.StatusCode);

        var orlova = await ApplicationClient.SignIn(app, "orlova");
        var request = new HttpRequestMessage(HttpMethod.Get, "api/v2/user/Get");
        // Asks to act as another employee through the impersonation header.
        request.Headers.Add("X-ImpersonateId", SidorovId.ToString());
        var response = await orlova.Http.SendAsync(request);

        // The request still succeeds, without impersonation mode and as the signed-in employee
        // herself.
        response.EnsureSuccessStatusCode();
        Assert.False(response.Headers.Contains("X-ImpersonationMode"));
        Assert.Equal(OrlovaId, (Guid)JObject.Parse(await response.Content.ReadAsStringAsync())["employee"]!["id"]);
    }

    /// <summary>Posts the JSON as the web client does (requests carry their own requestName).</summary>
    private static async Task<JToken> Send(ApplicationClient web, string url, JToken body)
    {
        // A bare action name is taken as a user API action.
        if (!url.Contains('/'))
            url = "api/v2/user/" + url;
        var response = await web.Http.PostAsync(url, new StringContent(body.ToString(), Encoding.UTF8, "application/json"));
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{url}: {(int)response.StatusCode} {text}");
        // An empty response body gives null, not a parse error.
        return text.Length == 0 ? null : JToken.Parse(text);
    }
}
