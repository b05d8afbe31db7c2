/*
 * Walks an errand from creation to completion across two clients. sidorov creates it on the web
 * for DocumentEditTests.Kuznetsova and sends it for approval from mobile. kuznetsova, as receiver,
 * accepts it and marks it implemented, and the test checks the resulting state.
 */
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Documents.Errands;
using Demands.Services.Types.Factories;
using Demands.Tests.Application;

namespace Demands.Tests.Web;

[Collection(DemandsAppCollection.Name)]
public class ErrandTests(DemandsApp app)
{
    [Fact]
    public async Task Errand_IsCreatedOnTheWeb_AndAcceptedAndImplementedByItsReceiverOnMobile()
    {
        var id = await DocumentEditTests.Create(await ApplicationClient.SignIn(app, "sidorov"), ErrandTypeFactory.DocumentTypeId,
            "Подготовить отчёт", DocumentEditTests.Kuznetsova);
        var author = await app.Mobile("sidorov");
        // Details are read again before each command because the commands offered depend on the
        // document's current state. Single fails the test if the send command is missing or
        // offered twice.
        await author.DocumentDetails.ExecuteCommand((await author.DocumentDetails.GetDetails(id)).Commands.OfType<SendToApprovementDocumentCommandMobileDTO>().Single());

        var receiver = await app.Mobile("kuznetsova");
        var details = await receiver.DocumentDetails.GetDetails(id);
        Assert.IsType<ErrandMobileDTO>(details.Document);
        await receiver.DocumentDetails.ExecuteCommand(details.Commands.OfType<AcceptDocumentCommandMobileDTO>().Single());

        var implement = (await receiver.DocumentDetails.GetDetails(id)).Commands.OfType<ImplementDocumentCommandMobileDTO>().Single();
        Assert.Equal("Отметить как выполненное", implement.CommandTitle);
        await receiver.DocumentDetails.ExecuteCommand(implement);
        Assert.Equal(DocumentState.Implemented, (await receiver.DocumentDetails.GetDetails(id)).Document.State);
    }
}
