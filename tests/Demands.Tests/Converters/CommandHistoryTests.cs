/*
 * Checks that a command executed on a document is kept in its history and comes back as a separate
 * object with the same values. Inside a service scope for the Kuznetsova employee, a new memo is
 * created. Its edit command is taken as a blank from the type's command map, given a title, a UTC
 * deadline and one receiver, and executed. The document is then reloaded past the cache, so the
 * history is read from storage.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Services;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Converters;

/// <summary>A command kept in a stored document's history, read back with its own values.</summary>
[Collection(DemandsAppCollection.Name)]
public class CommandHistoryTests(DemandsApp app)
{
    private static readonly Guid Kuznetsova = Guid.Parse("0a000000-0000-4000-8000-0000000000cc");
    private static readonly Guid SmirnovAppointment = Guid.Parse("0a000000-0000-4000-8000-000000000131");

    [Fact]
    public async Task EditCommand_IsReadBackFromHistory_WithItsValues()
    {
        await app.StartedAsync();
        var deadline = new DateTime(2030, 5, 20, 18, 30, 0, DateTimeKind.Utc);
        var (sent, back) = await ServiceContext.As(app, Kuznetsova, async services =>
        {
            var documents = services.GetRequiredService<IDocumentService>();
            var profile = services.GetRequiredService<IUserService>().User.Profile;
            var type = services.GetRequiredService<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
            var document = await documents.CreateNewDocument(type, profile);
            var command = type.CommandTypeActionMap[typeof(EditDocumentCommand)].CreateBlanks(document, profile, false).OfType<EditDocumentCommand>().Single();
            command.Title = "Подготовить архив";
            command.Deadline = deadline;
            command.Receivers = [services.GetRequiredService<IAppointmentService>().Get(SmirnovAppointment)];
            await documents.ExecuteCommand(command);
            return (command, await documents.GetBypassCache(document.Id));
        });

        var edit = back.History.Select(x => x.Command).OfType<EditDocumentCommand>().Single();
        // NotSame proves the history entry was rebuilt from storage rather than handed back as the
        // sent instance; the tuple below also checks that the deadline keeps DateTimeKind.Utc.
        Assert.NotSame(sent, edit);
        Assert.Equal((sent.Id, "Подготовить архив", deadline, DateTimeKind.Utc), (edit.Id, edit.Title, edit.Deadline.Value, edit.Deadline.Value.Kind));
        Assert.Equal(SmirnovAppointment, Assert.Single(edit.Receivers).Id);
    }
}
