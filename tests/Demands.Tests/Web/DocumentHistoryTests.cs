/*
 * Checks a memo's history as the web, public and mobile APIs report it, and that users outside a
 * draft are refused. SignIn here posts to the butler login route of the given area and wraps the
 * client in ApplicationClient, so the same JSON helpers serve the public and mobile areas. The
 * main test edits, sends and accepts one memo, then compares the histories. Both list the newest
 * entry first.
 */
using System.Net;
using System.Net.Http.Json;
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO.Command.Document;
using Demands.Tests.Application;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

/// <summary>
/// A memo's history and executable commands on the web and public APIs (kuznetsova writes it to
/// smirnov, her chief sidorov approves first), and access refused to someone outside it.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class DocumentHistoryTests(DemandsApp app)
{
    private const string Api = "public/api/v3/DocumentApiService/";
    /// <summary>
    /// Smirnov's appointment id, given as the receiver in the edit command.
    /// </summary>
    private const string SmirnovAppointment = "0a000000-0000-4000-8000-000000000131";

    [Fact]
    public async Task Memo_CreatedEditedSentAndAccepted_IsListedWithAuthors_OnTheWebAndPublicHistory()
    {
        var web = await ApplicationClient.SignIn(app, "kuznetsova");
        var id = await web.CreateDocument("О вывозе архива");
        var author = await SignIn("kuznetsova", "public");
        // Executable commands come back as JSON objects, each marked by its type, that can be
        // posted back as they are.
        var commands = await author.Get($"{Api}GetExecutableCommands?documentId={id}");
        Assert.Contains("SendToApprovementDemandCommandApiDTO", commands.Select(x => (string)x["type"]));
        var edit = commands.Single(x => (string)x["type"] == "EditDemandCommandApiDTO");
        edit["receivers"] = new JArray(new JObject { ["id"] = SmirnovAppointment });
        // Receivers are given as bare appointment ids in the public API.
        await author.Post($"{Api}ExecuteCommand", edit.ToString());

        var draftHistory = await web.Get($"api/v2/documents/GetHistory?id={id}");
        // While the memo is a draft, the web history lists the edit, then the creation.
        Assert.Equal(["EditDocumentCommandViewDTO", "CreateDocumentCommandViewDTO"], draftHistory.Select(x => (string)x["commandItem"]!["commandType"]));

        // The commands are read again after the edit, because the earlier list was taken before
        // it.
        var send = (await author.Get($"{Api}GetExecutableCommands?documentId={id}")).Single(x => (string)x["type"] == "SendToApprovementDemandCommandApiDTO");
        await author.Post($"{Api}ExecuteCommand", send.ToString());
        var chief = await SignIn("sidorov", "public");
        var chiefCommands = (await chief.Get($"{Api}GetExecutableCommands?documentId={id}")).Select(x => (string)x["type"]).ToList();
        Assert.Contains("AcceptDocumentCommandApiDTO", chiefCommands);
        // After the send, the chief may accept or reject.
        Assert.Contains("RejectDocumentCommandApiDTO", chiefCommands);

        var mobile = await app.Mobile("sidorov");
        var accept = (await mobile.DocumentDetails.GetDetails(id)).Commands.OfType<AcceptDocumentCommandMobileDTO>().Single();
        accept.Comment = "Согласовано";
        await mobile.DocumentDetails.ExecuteCommand(accept);

        // The web history ends at the newest send; the public one lists everything.
        var webHistory = (await web.Get($"api/v2/documents/GetHistory?id={id}")).Select(x => x["commandItem"]!).ToList();
        Assert.Equal(["AcceptDocumentCommandViewDTO", "SendToApprovementDocumentCommandViewDTO"], webHistory.Select(x => (string)x["commandType"]));
        // Each web entry names the real employee behind the profile that ran it.
        Assert.Equal(["Сидоров", "Кузнецова"], webHistory.Select(x => (string)x["profile"]!["realEmployee"]!["lastName"]));
        Assert.Equal("Согласовано", (string)webHistory[0]["commandViewDTO"]!["comment"]);
        // The dates confirm that the newest entry comes first.
        Assert.True((DateTime)webHistory[0]["date"] > (DateTime)webHistory[1]["date"]);

        var history = await author.Get($"{Api}GetHistory?documentId={id}");
        // The public history lists two edits where the web draft history showed one.
        Assert.Equal(["AcceptDocumentCommandApiDTO", "SendToApprovementDemandCommandApiDTO", "EditDemandCommandApiDTO", "EditDemandCommandApiDTO", "CreateDemandCommandApiDTO"],
            history.Select(x => (string)x["commandType"]));
        Assert.Equal("Сидоров", (string)history[0]["profile"]!["realEmployee"]!["lastName"]);
        Assert.All(history.Skip(1), x => Assert.Equal("Кузнецова", (string)x["profile"]!["realEmployee"]!["lastName"]));
        Assert.All(history, x =>
        {
            Assert.Equal(id, (Guid)x["commandApiDTO"]!["documentId"]);
            // Every entry's command names this memo and the profile the entry is listed under.
            Assert.Equal((Guid)x["profile"]!["id"], (Guid)x["commandApiDTO"]!["profileId"]);
        });
    }

    /// <summary>A deadline set on the web has no mobile form: the mobile history leaves it out.</summary>
    [Fact]
    public async Task MobileHistory_AfterAWebSetDeadline_ListsTheSend()
    {
        var id = await (await SignIn("kuznetsova", "public")).SendDemand("О продлении пропуска");

        var web = await ApplicationClient.SignIn(app, "kuznetsova");
        var setDeadline = (await web.Get($"api/v2/documents/GetDetails?id={id}"))["commands"]!.Single(x => (string)x["requestName"] == "SetDeadlineDocumentCommandViewDTO");
        setDeadline["newDeadline"] = "2027-03-01T12:00:00Z";
        // The deadline is set through the web command's requestName entry, filled and executed.
        await web.Execute(setDeadline);

        var history = await (await app.Mobile("kuznetsova")).DocumentDetails.GetHistory(id);
        // The history lists the send alone. The mobile command type carries no DTO suffix.
        Assert.Equal(["SendToApprovementDocumentCommand"], history.Select(x => x.CommandItem?.CommandType));
    }

    [Fact]
    public async Task SomeoneOutsideTheDraft_IsRefusedWith403()
    {
        var id = await (await ApplicationClient.SignIn(app, "kuznetsova")).CreateDocument("Черновик");

        var web = await ApplicationClient.SignIn(app, "ivanov");
        // ivanov is not on this draft, so reading its details is refused.
        Assert.Equal(HttpStatusCode.Forbidden, (await web.Http.GetAsync($"api/v2/documents/GetDetails?id={id}")).StatusCode);
        // Autocomplete under a profile id that is not his is refused as well.
        Assert.Equal(HttpStatusCode.Forbidden, (await web.Http.PostAsJsonAsync("api/v2/autocompletes/Get",
            new { type = "MulticastAnnouncementReceiversQuery", term = "", profileId = Guid.NewGuid() })).StatusCode);
        var api = await SignIn("ivanov", "public");
        Assert.Equal(HttpStatusCode.Forbidden, (await api.Http.GetAsync($"{Api}GetHistory?documentId={id}")).StatusCode);
        var mobile = await SignIn("ivanov", "mobile");
        // His first real mobile profile is used, so the refusal comes from access to the document
        // and not from the profile.
        var profileId = (Guid)(await mobile.Get("mobile/api/v1/user/Get"))["aggregatedProfiles"]![0]!["id"];
        var message = new { id = Guid.NewGuid(), documentId = id, profileId, text = "Вопрос", attachments = Array.Empty<object>(), receivers = Array.Empty<object>() };
        Assert.Equal(HttpStatusCode.Forbidden, (await mobile.Http.PostAsJsonAsync("mobile/api/v1/discussion/SendMessage", message)).StatusCode);
    }

    private async Task<ApplicationClient> SignIn(string login, string route)
    {
        var http = app.CreateClient();
        (await http.PostAsJsonAsync($"butler/{route}/login", new { login, password = login })).EnsureSuccessStatusCode();
        return new ApplicationClient(http);
    }
}
