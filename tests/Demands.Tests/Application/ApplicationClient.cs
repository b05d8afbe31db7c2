using System.Net.Http.Json;
using Demands.Services.Types.Factories;
using Demands.Tests.Web;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Application;

/// <summary>The web client of a signed-in user, speaking the web API's JSON.</summary>
internal sealed class ApplicationClient(HttpClient http)
{
    public HttpClient Http => http;

    /// <summary>Signed in as the user (password = login) at the sign-in route: host (web) or public.</summary>
    public static async Task<ApplicationClient> SignIn(DemandsApp app, string login, string route = "host")
    {
        await app.StartedAsync();
        var http = app.CreateClient();
        (await http.PostAsJsonAsync($"butler/{route}/login", new { login, password = login })).EnsureSuccessStatusCode();
        return new ApplicationClient(http);
    }

    public async Task<JToken> Get(string url) => await Read(await http.GetAsync(url), url);

    public async Task<JToken> Post(string url, object body) => await Read(await http.PostAsJsonAsync(url, body), url);

    public async Task Execute(JToken command)
    {
        var response = await http.PostAsync("api/v2/documents/ExecuteCommand",
            new StringContent(command.ToString(), System.Text.Encoding.UTF8, "application/json"));
        await Read(response, (string)command["requestName"]);
    }

    /// <summary>Creates a memo (служебная записка) through its blank; returns its id.</summary>
    public async Task<Guid> CreateDocument(string title, string text = null)
    {
        var blank = await Blank(DemandTypeFactory.DocumentTypeId);
        blank["title"] = title;
        blank["text"] = text;
        await Execute(blank);
        return (Guid)blank["documentId"];
    }

    /// <summary>
    /// Through the public API (a client signed in at «public»): a memo to smirnov, written and sent
    /// in one command (the author's chief approves first); returns its id.
    /// </summary>
    public async Task<Guid> SendDemand(string title, string text = null)
    {
        var blank = await Get($"public/api/v3/DocumentApiService/GetBlank?documentTypeId={DemandTypeFactory.DocumentTypeId}");
        blank["title"] = title;
        blank["text"] = text;
        blank["receivers"] = new JArray(new JObject { ["id"] = "0a000000-0000-4000-8000-000000000131" });
        // The endpoint takes the command as a JSON string.
        var send = new JObject { ["type"] = "SendToApprovementDemandCommandApiDTO", ["documentId"] = blank["documentId"], ["profileId"] = blank["profileId"], ["createCommand"] = blank };
        await Post("public/api/v3/DocumentApiService/ExecuteCommand", send.ToString());
        return (Guid)blank["documentId"];
    }

    /// <summary>The edit form of a new document of the type, under the profile the user creates it with.</summary>
    public async Task<JToken> Blank(Guid typeId)
    {
        var type = (await Get("api/v2/documentEdit/GetDocumentTypesForCreate")).Single(x => (Guid)x["documentType"]!["id"] == typeId);
        return await Get($"api/v2/documentEdit/GetBlank?profileId={type["profileIds"]![0]}&documentTypeId={typeId}");
    }

    private static async Task<JToken> Read(HttpResponseMessage response, string what)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{what}: {(int)response.StatusCode} {body}");
        return body.Length == 0 ? null : JToken.Parse(body);
    }
}
