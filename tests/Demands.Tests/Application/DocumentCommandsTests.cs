using System.Net.Http.Json;
using Demands.Tests.Web;
using Newtonsoft.Json.Linq;
using Xunit.Abstractions;

namespace Demands.Tests.Application;

[Collection(DemandsAppCollection.Name)]
public class DocumentCommandsTests(DemandsApp app, ITestOutputHelper output)
{
    private async Task<HttpClient> SignIn(string login)
    {
        await app.StartedAsync();
        ProbeDefaults.Install(app.Services);
        var web = app.CreateClient();
        (await web.PostAsJsonAsync("butler/host/login", new { login, password = login })).EnsureSuccessStatusCode();
        return web;
    }

    private static async Task<JToken> Get(HttpClient web, string url)
    {
        var response = await web.GetAsync(url);
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{url}: {response.StatusCode} {body}");
        return JToken.Parse(body);
    }

    private static async Task Execute(HttpClient web, JToken command)
    {
        var response = await web.PostAsync("api/v2/documents/ExecuteCommand",
            new StringContent(command.ToString(), System.Text.Encoding.UTF8, "application/json"));
        Assert.True(response.IsSuccessStatusCode, $"{command["requestName"]}: {response.StatusCode} {await response.Content.ReadAsStringAsync()}");
    }

    [Fact]
    public async Task Document_IsCreatedEditedAndMoved_ThroughTheWebCommands()
    {
        var web = await SignIn("sidorov");
        var type = (await Get(web, "api/v2/documentEdit/GetDocumentTypesForCreate")).Single();
        var blank = await Get(web, $"api/v2/documentEdit/GetBlank?profileId={type["profileIds"]![0]}&documentTypeId={type["documentType"]!["id"]}");
        var id = (Guid)blank["documentId"]!;

        blank["title"] = "О закупке бумаги";
        blank["text"] = "Прошу закупить бумагу.";
        await Execute(web, blank);

        var details = await Get(web, $"api/v2/documents/GetDetails?id={id}");
        Assert.Equal("О закупке бумаги", (string)details["document"]!["title"]);
        Assert.Equal("Draft", (string)details["document"]!["state"]);

        var form = await Get(web, $"api/v2/documentEdit/Get?id={id}");
        Assert.Equal("Прошу закупить бумагу.", (string)form["text"]);
        form["title"] = "О закупке бумаги А4";
        await Execute(web, form);
        Assert.Equal("О закупке бумаги А4", (string)(await Get(web, $"api/v2/documents/GetDetails?id={id}"))["document"]!["title"]);

        var setDeadline = details["commands"]!.Single(x => (string)x["requestName"] == "SetDeadlineDocumentCommandViewDTO");
        setDeadline["newDeadline"] = "2027-03-01T12:00:00Z";
        await Execute(web, setDeadline);
        details = await Get(web, $"api/v2/documents/GetDetails?id={id}");
        output.WriteLine(details["document"]!.ToString());
        Assert.Equal(new DateTime(2027, 3, 1), ((DateTime)details["document"]!["deadline"]!).Date);
    }
}
