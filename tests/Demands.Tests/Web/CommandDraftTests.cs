/*
 * Saves an edited web form as a command draft and checks what the edit form returns afterwards.
 * Until the draft runs, the form returns the draft with its command id, title and receiver, while
 * the document keeps its old title. After the draft is executed, the form carries a new command
 * id.
 */
using Demands.Tests.Application;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

/// <summary>A command kept as a draft on the web before it is sent.</summary>
[Collection(DemandsAppCollection.Name)]
public class CommandDraftTests(DemandsApp app)
{
    [Fact]
    public async Task EditDraft_SavedOnTheWeb_IsTheNextEditForm_UntilItRuns()
    {
        var web = await ApplicationClient.SignIn(app, "kuznetsova");
        var id = await web.CreateDocument("О пропусках");
        var form = await web.Get($"api/v2/documentEdit/Get?id={id}");
        form["title"] = "О пропусках на склад";
        // In the web form, a receiver is an object wrapping an appointment with its id.
        form["receivers"] = new JArray(new JObject { ["appointment"] = new JObject { ["id"] = DocumentEditTests.Ivanov } });
        (await web.Http.PostAsync("api/v2/documents/SaveCommandDraft",
            new StringContent(form.ToString(), System.Text.Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();

        var draft = await web.Get($"api/v2/documentEdit/Get?id={id}");
        // The same command id as the saved form shows that the draft came back, not a new form.
        Assert.Equal(((Guid)form["id"], "О пропусках на склад"), ((Guid)draft["id"], (string)draft["title"]));
        Assert.Equal(DocumentEditTests.Ivanov, (Guid)draft["receivers"]!.Single()["appointment"]!["id"]);
        Assert.Equal("О пропусках", (string)(await web.Get($"api/v2/documents/GetDetails?id={id}"))["document"]!["title"]);

        await web.Execute(draft);
        // Once executed, the draft is spent, and the next form has a different id.
        Assert.NotEqual((Guid)form["id"], (Guid)(await web.Get($"api/v2/documentEdit/Get?id={id}"))["id"]);
    }
}
