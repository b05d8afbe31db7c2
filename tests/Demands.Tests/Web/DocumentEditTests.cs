/*
 * Drives memo edits through the web form and through the tablet and mobile clients. Create fills a
 * blank of the given type with a title, a receiver and an optional outer approver, executes it,
 * and returns the documentId the blank carried. Every test builds its own memo with Create, so no
 * test relies on another's document in the shared app.
 */
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services.Types.Factories;
using Demands.Tablet;
using Demands.Tablet.DTO.Command.Document;
using Demands.Tests.Application;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

/// <summary>
/// sidorov's memos to ivanov, approved by kuznetsova: the web edit form and blanks, and the
/// commands the tablet and the mobile app send on them.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class DocumentEditTests(DemandsApp app)
{
    /// <summary>
    /// Appointment ids of ivanov and kuznetsova in the shipped organisation. Other test classes
    /// reuse them through internal access.
    /// </summary>
    internal static readonly Guid Ivanov = Guid.Parse("0a000000-0000-4000-8000-00000000012d");
    internal static readonly Guid Kuznetsova = Guid.Parse("0a000000-0000-4000-8000-000000000130");

    [Fact]
    public async Task Memo_KeepsItsReceiverAndApprover_ThroughWebSaves_AndLosesThoseTheFormDrops()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var id = await Create(web, DemandTypeFactory.DocumentTypeId, "О ремонте кабинета", Ivanov, Kuznetsova);

        // The unchanged form is saved twice, to show that repeated saves keep the receiver and the
        // approver.
        for (var i = 0; i < 2; i++)
            await web.Execute(await web.Get($"api/v2/documentEdit/Get?id={id}"));
        var form = await web.Get($"api/v2/documentEdit/Get?id={id}");
        Assert.Equal(Ivanov, (Guid)form["receivers"]!.Single()["appointment"]!["id"]);
        Assert.Equal(Kuznetsova, (Guid)form["outerApprovers"]!.Single()["appointment"]!["id"]);

        // An empty receivers array removes the receiver, while the approvers still in the form
        // stay.
        form["receivers"] = new JArray();
        await web.Execute(form);
        form = await web.Get($"api/v2/documentEdit/Get?id={id}");
        Assert.Empty(form["receivers"]!);
        Assert.Single(form["outerApprovers"]!);
    }

    [Fact]
    public async Task BlankFrom_AnExistingMemo_IsANewMemoFilledFromIt()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var id = await Create(web, DemandTypeFactory.DocumentTypeId, "Заявка на канцелярию", Ivanov, Kuznetsova);

        // The blank is made under the profile the prototype is seen with; the profileId sent is not read.
        var blank = await web.Get($"api/v2/documentEdit/GetBlankFrom?profileId={Guid.Empty}&prototypeId={id}");
        // The blank has its own new document id: the prototype is copied, not reopened.
        Assert.NotEqual(id, (Guid)blank["documentId"]);
        Assert.Equal("Заявка на канцелярию", (string)blank["title"]);
        Assert.Equal(Ivanov, (Guid)blank["receivers"]!.Single()["appointment"]!["id"]);
        await web.Execute(blank);
        // Executing the blank creates the new document, which stays a draft.
        Assert.Equal("Draft", (string)(await web.Get($"api/v2/documents/GetDetails?id={blank["documentId"]}"))["document"]!["state"]);
    }

    [Fact]
    public async Task ScratchList_SetOnTheTablet_IsReadBack()
    {
        var id = await Create(await ApplicationClient.SignIn(app, "sidorov"), DemandTypeFactory.DocumentTypeId, "О графике отпусков", Ivanov, Kuznetsova);
        var tablet = await app.Tablet("sidorov");

        // The command is taken from the tablet's details, then given a new list id and one scratch
        // that has only an id.
        var command = (await tablet.Documents.Get(id)).Commands.OfType<SetScratchListDocumentCommandTabletDTO>().Single();
        command.ListId = Guid.NewGuid();
        command.Scratches.Add(new SetScratchListDocumentCommandTabletDTO.ScratchTabletDTO { Id = Guid.NewGuid() });
        await tablet.Documents.ExecuteCommand(command);

        var list = (await tablet.Documents.Get(id)).Scratches.Single(x => x.Id == command.ListId);
        // The scratch comes back with the Resolution target although only its id was sent, and the
        // list is not published.
        Assert.Equal(ScratchTarget.Resolution, Assert.Single(list.Scratches).Target);
        Assert.False(list.IsPublished);
    }

    [Fact]
    public async Task UploadedFiles_AttachedOnMobile_AreListed_AndAFileNotUploadedIsRefused()
    {
        var id = await Create(await ApplicationClient.SignIn(app, "sidorov"), DemandTypeFactory.DocumentTypeId, "О смете", Ivanov, Kuznetsova);
        var mobile = await app.Mobile("sidorov");
        var add = (await mobile.DocumentDetails.GetDetails(id)).Commands.OfType<AddAttachmentsDocumentCommandMobileDTO>().Single();
        foreach (var name in new[] { "смета", "план" })
        {
            // Each file is uploaded first, and the command refers to it by the returned id.
            var fileId = await mobile.Attachments.Upload(name + ".txt", new MemoryStream("1"u8.ToArray()));
            add.Attachments.Add(new AttachmentMobileDTO { Id = fileId, Name = name, Extension = ".txt" });
        }
        await mobile.DocumentDetails.ExecuteCommand(add);
        // Names come back in the order they were added.
        Assert.Equal(["смета", "план"], (await mobile.DocumentDetails.GetDetails(id)).Document.Attachments.Select(x => x.Name));

        // A random id matches no upload, so the command fails and the two attachments already on
        // the memo remain.
        add.Attachments = [new AttachmentMobileDTO { Id = Guid.NewGuid(), Name = "нет", Extension = ".txt" }];
        await Assert.ThrowsAnyAsync<Exception>(() => mobile.DocumentDetails.ExecuteCommand(add));
        Assert.Equal(2, (await mobile.DocumentDetails.GetDetails(id)).Document.Attachments.Count);
    }

    [Fact]
    public async Task SentMemo_MobileDetails_AreGivenToItsAuthor()
    {
        var id = await Create(await ApplicationClient.SignIn(app, "sidorov"), DemandTypeFactory.DocumentTypeId, "О пропусках", Ivanov, Kuznetsova);
        var mobile = await app.Mobile("sidorov");
        // The send command is taken from the author's own details on mobile.
        await mobile.DocumentDetails.ExecuteCommand((await mobile.DocumentDetails.GetDetails(id)).Commands.OfType<SendToApprovementDocumentCommandMobileDTO>().Single());

        var details = await mobile.DocumentDetails.GetDetails(id);
        Assert.Equal("О пропусках", details.Document.Title);
        // Once the memo is sent, its author is not offered the set-controllers command.
        Assert.DoesNotContain(details.Commands, x => x is SetControllersDocumentCommandMobileDTO);
    }

    /// <summary>A new document of the type by the web user, to the receiver, with the approver if given; returns its id.</summary>
    internal static async Task<Guid> Create(ApplicationClient web, Guid typeId, string title, Guid receiver, Guid? approver = null)
    {
        // The blank is the form for a new document and already holds its documentId.
        var blank = await web.Blank(typeId);
        blank["title"] = title;
        blank["receivers"] = new JArray(new JObject { ["appointment"] = new JObject { ["id"] = receiver } });
        if (approver != null)
            blank["outerApprovers"] = new JArray(new JObject { ["appointment"] = new JObject { ["id"] = approver } });
        await web.Execute(blank);
        return (Guid)blank["documentId"];
    }
}
