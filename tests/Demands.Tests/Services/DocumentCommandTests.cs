/*
 * Walks a demand through DocumentService as different employees, each in its own ServiceContext
 * scope. CreateDraft and CreateAndSend prepare a document as Kuznetsova. Run then executes one
 * command as a given employee and reads the document back. The tests check approvement slots,
 * implementation state, document state and history after each step, and that validation refuses
 * out-of-turn or incomplete commands. Every test starts from CreateDraft, which waits for the app
 * to start.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Services;

/// <summary>
/// A demand on its way through DocumentService, each step run by the employee whose turn it is
/// (shipped organisation: kuznetsova, a specialist, reports to sidorov, head of the department;
/// smirnov heads the archive group under it).
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class DocumentCommandTests(DemandsApp app)
{
    /// <summary>
    /// Employees and appointments have separate ids: slots and implementations are owned by
    /// appointments, while signatures name the real employee.
    /// </summary>
    private static readonly Guid Kuznetsova = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");
    private static readonly Guid Sidorov = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");
    private static readonly Guid Smirnov = Guid.Parse("0a000000-0000-4000-8000-0000000000cd");
    private static readonly Guid SmirnovAppointment = Guid.Parse("0a000000-0000-4000-8000-000000000131");
    private static readonly Guid SidorovAppointment = Guid.Parse("0a000000-0000-4000-8000-00000000012f");

    [Fact]
    public async Task Demand_IsApprovedByChiefAndReceiver_ThenTakenInWorkAndImplemented()
    {
        var id = await CreateAndSend();

        // The chief's acceptance approves his slot with a signature by Sidorov, and only then does
        // the receiver's slot move from None to Waiting.
        var document = await Run<AcceptDocumentCommand>(Sidorov, id);
        var chiefSlot = document.GetInnerChiefApprovementSlot();
        Assert.Equal(ApprovementState.Approved, chiefSlot.ApprovementState);
        Assert.Equal(Sidorov, chiefSlot.Signature.SignerProfile.RealEmployee.Id);
        Assert.Equal(ApprovementState.Waiting, document.GetReceiverApprovementSlots().Single().ApprovementState);

        // The receiver's acceptance ends approval: the document goes to Implementing with one
        // pending implementation owned by Smirnov's appointment.
        document = await Run<AcceptDocumentCommand>(Smirnov, id);
        Assert.Equal(DocumentState.Implementing, document.State);
        var implementation = document.Implementation.Single();
        Assert.Equal(SmirnovAppointment, implementation.Owner.Id);
        Assert.Equal(ImplementationState.Pending, implementation.ImplementationState);

        document = await Run<TakeInWorkDocumentCommand>(Smirnov, id);
        Assert.Equal(ImplementationState.Started, document.Implementation.Single().ImplementationState);

        document = await Run<ImplementDocumentCommand>(Smirnov, id, c => c.Comment = "Сделано");
        Assert.Equal(ImplementationState.Implemented, document.Implementation.Single().ImplementationState);
        Assert.Equal("Сделано", document.Implementation.Single().Signature.Comment);
        Assert.Equal(DocumentState.Implemented, document.State);
        // Sorted by date, the history opens with the create, edit and send done in CreateAndSend,
        // then holds two AcceptDocumentCommand entries, one for the chief and one for the
        // receiver.
        Assert.Equal(
            [typeof(CreateDocumentCommand), typeof(EditDocumentCommand), typeof(SendToApprovementDocumentCommand), typeof(AcceptDocumentCommand),
             typeof(AcceptDocumentCommand), typeof(TakeInWorkDocumentCommand), typeof(ImplementDocumentCommand)],
            document.History.OrderBy(x => x.Date).Select(x => x.Command.GetType()));
    }

    [Fact]
    public async Task Rejection_NeedsAReason_AndStopsTheDocument()
    {
        var id = await CreateAndSend();

        // With no fill the comment stays as the blank gives it, and rejection is refused. The same
        // command then succeeds once a comment is set.
        await Assert.ThrowsAsync<ValidationException>(() => Run<RejectDocumentCommand>(Sidorov, id));

        var document = await Run<RejectDocumentCommand>(Sidorov, id, c => c.Comment = "Не согласен");
        Assert.Equal(DocumentState.Rejected, document.State);
        Assert.Equal(ApprovementState.Rejected, document.GetInnerChiefApprovementSlot().ApprovementState);
        // The receiver's slot never reached Waiting, so it stays None after the chief rejects.
        Assert.Equal(ApprovementState.None, document.GetReceiverApprovementSlots().Single().ApprovementState);
    }

    [Fact]
    public async Task CommandOfSomeoneWhoseTurnItIsNot_IsRefused()
    {
        var id = await CreateAndSend();

        // The receiver's turn comes only after the chief has approved; the author never decides.
        await Assert.ThrowsAsync<ValidationException>(() => Run<AcceptDocumentCommand>(Smirnov, id, c => c.Slot = c.Document.GetReceiverApprovementSlots().Single()));
        await Assert.ThrowsAsync<ValidationException>(() => Run<SendToApprovementDocumentCommand>(Kuznetsova, id));

        // Both refusals leave the document exactly as CreateAndSend left it.
        var document = await Get(id);
        Assert.Equal(DocumentState.Approving, document.State);
        Assert.Equal(ApprovementState.Waiting, document.GetInnerChiefApprovementSlot().ApprovementState);
    }

    [Fact]
    public async Task Sending_NeedsATitle_AndIsTheAuthorsOnly()
    {
        var id = await CreateDraft();

        // The draft still has no title, so the author's own send fails on that. The chief's send
        // is refused outright, since the command is not offered to him.
        var error = await Assert.ThrowsAsync<ValidationException>(() => Run<SendToApprovementDocumentCommand>(Kuznetsova, id));
        Assert.Contains("заголовок", error.Message);
        var refused = await Assert.ThrowsAsync<ValidationException>(() => Run<SendToApprovementDocumentCommand>(Sidorov, id));
        Assert.Contains("недоступно", refused.Message);

        var document = await Get(id);
        Assert.Equal(DocumentState.Draft, document.State);
    }

    /// <summary>kuznetsova writes a demand to smirnov and sends it: her chief sidorov approves first.</summary>
    private async Task<Guid> CreateAndSend()
    {
        var id = await CreateDraft();

        await Run<EditDocumentCommand>(Kuznetsova, id, c =>
        {
            c.Title = "Подготовить архив";
            // Receivers are appointments, so Smirnov's post is loaded through IAppointmentService
            // rather than the employee.
            c.Receivers = [AppointmentOf(SmirnovAppointment)];
        });
        var document = await Run<SendToApprovementDocumentCommand>(Kuznetsova, id);

        Assert.Equal(DocumentState.Approving, document.State);
        // The document is given a number when it is sent.
        Assert.NotNull(document.Number);
        var chiefSlot = document.GetInnerChiefApprovementSlot();
        // The chief's slot goes to Sidorov's appointment, the chief over the author.
        Assert.Equal(SidorovAppointment, chiefSlot.Owner.Id);
        Assert.Equal(ApprovementState.Waiting, chiefSlot.ApprovementState);
        Assert.Equal(ApprovementState.None, document.GetReceiverApprovementSlots().Single().ApprovementState);
        return id;
    }

    private async Task<Guid> CreateDraft()
    {
        await app.StartedAsync();
        return await ServiceContext.As(app, Kuznetsova, async services =>
        {
            var type = services.GetRequiredService<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
            var documents = services.GetRequiredService<IDocumentService>();
            // The draft is created as Kuznetsova, with the personal profile that ServiceContext
            // set as the user.
            var draft = await documents.CreateNewDocument(type, services.GetRequiredService<IUserService>().User.Profile);
            return draft.Id;
        });
    }

    /// <summary>
    /// This uses the app's root provider, outside any ServiceContext scope.
    /// </summary>
    private Demands.Core.Model.Organization.Appointment AppointmentOf(Guid id) =>
        app.Services.GetRequiredService<IAppointmentService>().Get(id);

    /// <summary>The employee fills the blank the document offers him for the command and runs it.</summary>
    private Task<Document> Run<TCommand>(Guid employeeId, Guid documentId, Action<TCommand> fill = null)
        where TCommand : Demands.Core.Model.Commands.DocumentCommand, new() =>
        ServiceContext.As(app, employeeId, async services =>
        {
            var documents = services.GetRequiredService<IDocumentService>();
            var user = services.GetRequiredService<IUserService>().User;
            var document = await documents.Get(documentId);
            // The blank comes from the document type's action for TCommand, so it carries the
            // defaults the program fills for this user. When no blank is offered, a bare command
            // with only document and profile is built, which lets tests try commands the user may
            // not run.
            var command = document.Type.CommandTypeActionMap[typeof(TCommand)].CreateBlanks(document, user.Profile, false)
                .OfType<TCommand>().FirstOrDefault() ?? new TCommand { Document = document, Profile = user.Profile };
            fill?.Invoke(command);
            await documents.ExecuteCommand(command);
            // The document is read again after the command, so assertions see its stored state and
            // not the instance the command was built on.
            return await documents.GetBypassCache(documentId);
        });

    /// <summary>
    /// Reads as Sidorov in a fresh scope, for checks made after a refused command.
    /// </summary>
    private Task<Document> Get(Guid documentId) =>
        ServiceContext.As(app, Sidorov, services => services.GetRequiredService<IDocumentService>().GetBypassCache(documentId));
}
