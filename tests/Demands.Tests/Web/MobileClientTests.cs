/*
 * Checks the mobile client library against the started program. One test creates a draft on the
 * web and reads it on mobile, uploads a file and tags it, and shows another user is refused on
 * both mobile and web. Others cover the acquaintance autocompletes and a command round-trip
 * through the library's own JSON converter. The last converts preapproval slots inside a
 * ServiceContext, as the mobile handlers do.
 */
using System.Net;
using System.Net.Http.Json;
using Demands.Application.Mobile;
using Demands.Core.Model.Signatures;
using Demands.Mobile;
using Demands.Mobile.Common.Exceptions;
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Autocompletes;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures;
using Demands.Services;
using Demands.Tests.Application;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using MobileApprovementState = Demands.Mobile.DTO.Signatures.Approvements.ApprovementState;
using MobileDocumentState = Demands.Mobile.DTO.Documents.DocumentState;

namespace Demands.Tests.Web;

/// <summary>A document of kuznetsova's read and worked on through the mobile client library.</summary>
[Collection(DemandsAppCollection.Name)]
public class MobileClientTests(DemandsApp app)
{
    /// <summary>
    /// Fixed ids of seeded employees and appointments, matched against what the server returns.
    /// </summary>
    private static readonly Guid Kuznetsova = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");
    // smirnov, head of the archive group.
    private static readonly Guid SmirnovAppointment = Guid.Parse("0a000000-0000-4000-8000-000000000131");

    [Fact]
    public async Task Draft_ReadsOnMobile_WithItsState_SlotLists_InlineFile_AndTheUsersOwnEditableTag()
    {
        var web = await ApplicationClient.SignIn(app, "kuznetsova");
        var id = await web.CreateDocument("Мобильная карточка");
        var mobile = await app.Mobile("kuznetsova");

        // The web draft shows up on mobile in the mobile Draft state.
        Assert.Equal(MobileDocumentState.Draft, (await mobile.DocumentDetails.GetDetails(id)).Document.State);
        var lists = await mobile.DocumentDetails.GetSignatureSlotLists(new GetSignatureSlotListsMobileDTO
            { DocumentId = id, SignatureSlotListTypes = [SignatureSlotListType.Approvement, SignatureSlotListType.Acquaintance] });
        // The lists come back keyed by the requested types, in the order they were asked for.
        Assert.Equal([SignatureSlotListType.Approvement, SignatureSlotListType.Acquaintance], lists.Keys);

        // A file that is not on the card is shown under a made-up name.
        var attachmentId = await mobile.Attachments.Upload("notes.txt", new MemoryStream("Заметки"u8.ToArray()));
        // The file is downloaded inline against a document it is not attached to, with the
        // extension passed separately.
        var file = await mobile.Attachments.DownloadInline(id, attachmentId, ".txt");
        Assert.StartsWith("unnamed.", file.Name);

        // A tag she adds herself can be edited by her, both in the add response and in the details
        // read afterwards.
        Assert.True((await mobile.Tags.Add(new TagMobileDTO { DocumentId = id, Text = "Срочно" })).CanEdit);
        Assert.True((await mobile.DocumentDetails.GetDetails(id)).Tags.Single().CanEdit);

        // sidorov does not see her draft, so he can tag it neither on mobile nor on the web.
        await Assert.ThrowsAsync<HttpException>(async () => await (await app.Mobile("sidorov")).Tags.Add(new TagMobileDTO { DocumentId = id, Text = "Чужой" }));
        // The same refusal on the web: the v2 command needs his profile id, taken from the first
        // aggregated profile in user/Get.
        var sidorov = await ApplicationClient.SignIn(app, "sidorov");
        var profileId = (Guid)(await sidorov.Get("api/v2/user/Get"))["aggregatedProfiles"]![0]!["id"]!;
        var add = await sidorov.Http.PostAsJsonAsync("api/v2/user/ExecuteCommand?requestName=AddTagCommandViewDTO",
            new { requestName = "AddTagCommandViewDTO", documentId = id, profileId, tagText = "Чужой" });
        // Here the refusal shows as HTTP 403.
        Assert.Equal(HttpStatusCode.Forbidden, add.StatusCode);
        // Her tag is still the only one, and it is read back in lower case.
        Assert.Equal("срочно", (await mobile.DocumentDetails.GetDetails(id)).Tags.Single().Text);
    }

    [Fact]
    public async Task AcquaintanceAutocompletes_OfferTheOrganisation()
    {
        var web = await ApplicationClient.SignIn(app, "kuznetsova");
        var id = await web.CreateDocument("Ознакомление");
        var mobile = await app.Mobile("kuznetsova");

        // Both acquaintance autocomplete kinds are sent with the same partial surname.
        AutocompleteQueryMobileDTO[] queries =
        [
            new DocumentAcquaintanceAutocompleteQueryMobileDTO { DocumentId = id, Term = "смирн" },
            new DistributionAcquaintanceReceiverAutocompleteQueryMobileDTO { DocumentId = id, Term = "смирн" }
        ];
        foreach (var query in queries)
        {
            // Each query must match exactly one appointment, and it must be available for
            // choosing.
            var item = (await mobile.Autocompletes.Get<AppointmentMobileDTO>(query)).Items.Single();
            Assert.Equal((SmirnovAppointment, true), (item.Value.Id, item.IsAvailable));
        }
    }

    [Fact]
    public void Command_WrittenByTheLibrarysConverter_ReadsBack()
    {
        // The converter is an internal type of the library, so it is found by name and created by
        // reflection.
        var converter = (JsonConverter)Activator.CreateInstance(
            typeof(DemandsClientMobileService).Assembly.GetType("Demands.Mobile.Converters.DocumentCommandMobileConverter")!)!;
        var command = new ImplementDocumentCommandMobileDTO { DocumentId = Guid.NewGuid(), Comment = "Сделано" };

        // Reading into the base command type must give back the concrete implement command with
        // its comment, which the next line checks.
        var read = JsonConvert.DeserializeObject<DocumentCommandMobileDTO>(JsonConvert.SerializeObject(command, converter), converter);
        Assert.Equal((command.DocumentId, "Сделано"), (read.DocumentId, Assert.IsType<ImplementDocumentCommandMobileDTO>(read).Comment));
    }

    [Fact]
    public async Task PreapprovalStates_ReadOnMobileUnderTheirOwnNames()
    {
        await app.StartedAsync();
        // No command of the program pre-rejects yet, so the slots are converted as the mobile
        // handlers convert them.
        var states = await ServiceContext.As(app, Kuznetsova, services =>
        {
            // An appointment is needed as the slot owner for the conversions to run.
            var owner = services.GetRequiredService<IAppointmentService>().Get(SmirnovAppointment);
            // Each slot gets an empty approvement slot and the same owner; only the preapproval
            // state differs.
            PreapprovementSlot Slot(PreapprovementState state) => new() { PreapprovementState = state, Owner = owner, ApprovementSlot = new ApprovementSlot() };
            // Approved and Rejected go through the approvement conversion; Revoked goes through
            // the preapproval conversion.
            return Task.FromResult((
                Slot(PreapprovementState.Approved).ToApprovementSlotMobileDTO().ApprovementState,
                Slot(PreapprovementState.Rejected).ToApprovementSlotMobileDTO().ApprovementState,
                Slot(PreapprovementState.Revoked).ToMobileDTO().PreapprovementState));
        });

        // A preapproval's approved and rejected states keep their meaning as mobile approvement
        // states.
        Assert.Equal((MobileApprovementState.Approved, MobileApprovementState.Rejected), (states.Item1, states.Item2));
        // A revoked preapproval must not come out as rejected.
        Assert.NotEqual(MobileApprovementState.Rejected, states.Item3);
    }
}
