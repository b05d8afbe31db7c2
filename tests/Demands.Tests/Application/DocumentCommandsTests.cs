/*
 * Drives document commands end to end through the web API as a signed-in user. A memo is created
 * through its blank, then read back through the details and edit endpoints. It is changed by
 * posting the edit form again, and given a deadline by running a command taken from the details'
 * own command list. Other cases check that a blank under a foreign profile is refused, and that a
 * new draft appears in the author's outgoing section and raises its counter there, as seen through
 * the mobile user API.
 */
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO.User;
using Demands.Services.Types.Factories;
using Demands.Tests.Web;

namespace Demands.Tests.Application;

[Collection(DemandsAppCollection.Name)]
public class DocumentCommandsTests(DemandsApp app)
{
    [Fact]
    public async Task Document_IsCreatedEditedAndGivenDeadline_ThroughTheWebCommands()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var id = await web.CreateDocument("О закупке бумаги", "Прошу закупить бумагу.");

        var details = await web.Get($"api/v2/documents/GetDetails?id={id}");
        Assert.Equal("О закупке бумаги", (string)details["document"]!["title"]);
        Assert.Equal("Draft", (string)details["document"]!["state"]);

        var form = await web.Get($"api/v2/documentEdit/Get?id={id}");
        Assert.Equal("Прошу закупить бумагу.", (string)form["text"]);
        form["title"] = "О закупке бумаги А4";
        await web.Execute(form);
        Assert.Equal("О закупке бумаги А4", (string)(await web.Get($"api/v2/documents/GetDetails?id={id}"))["document"]!["title"]);

        // The command comes from the details fetched before the edit, so it is filled in and sent
        // in the shape the server offered it; Single requires the server to list exactly one such
        // command.
        var setDeadline = details["commands"]!.Single(x => (string)x["requestName"] == "SetDeadlineDocumentCommandViewDTO");
        setDeadline["newDeadline"] = "2027-03-01T12:00:00Z";
        await web.Execute(setDeadline);
        details = await web.Get($"api/v2/documents/GetDetails?id={id}");
        Assert.Equal(new DateTime(2027, 3, 1), ((DateTime)details["document"]!["deadline"]!).Date);
    }

    [Fact]
    public async Task Blank_UnderAProfileNotTheUsers_IsRefused()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        // A freshly generated Guid matches none of the user's profiles, so the server must answer
        // 403 instead of returning a blank.
        var response = await web.Http.GetAsync($"api/v2/documentEdit/GetBlank?profileId={Guid.NewGuid()}&documentTypeId={DemandTypeFactory.DocumentTypeId}");
        Assert.Equal(System.Net.HttpStatusCode.Forbidden, response.StatusCode);
    }

    [Fact]
    public async Task NewDocument_IsListedAndCounted_InTheAuthorsOutgoingSection()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var mobile = await app.Mobile("sidorov");
        async Task<SectionMobileDTO> Outgoing()
            => (await mobile.Users.Get()).AggregatedProfiles.Single().Sections.Single(x => x.Name == "Исходящие");
        var before = await Outgoing();

        var id = await web.CreateDocument("Заявка на отпуск");

        var drafts = await web.Post("api/v2/section/SearchDocuments",
            new { tabId = before.Tabs.Single(x => x.Name == "Черновики").Id, skip = 0, count = 100, tokens = Array.Empty<object>() });
        Assert.Contains(drafts, x => (Guid)x["id"] == id);
        var after = await Outgoing();
        var counted = before.PrimaryCounterTabsIds.Single();
        Assert.Equal(before.Tabs.Single(x => x.Id == counted).Counter + 1, after.Tabs.Single(x => x.Id == counted).Counter);
    }
}
