using Demands.Core.CommandPattern;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands;

/// <summary>
/// Base of every document command. A command only carries what the user asked for; the document
/// type's action for the command type checks it and changes the document. A command that is saved
/// before it runs is a draft (<see cref="Document.CommandDrafts"/>) and keeps its id, so running
/// it later removes the draft.
/// </summary>
public abstract class DocumentCommand : IDocumentCommand
{
    protected DocumentCommand()
    {
        Id = Guid.NewGuid();
    }

    public Guid Id { get; set; }

    public Document Document { get; set; }

    public Profile Profile { get; set; }

    public DocumentCommandDelegation CommandDelegation { get; set; }

    /// <summary>The history entry made when the command ran; null before.</summary>
    public DocumentHistoryItem HistoryItem { get; set; }

    /// <summary>
    /// Whether a follow-up command of type <typeparamref name="TCommand"/> may run under this
    /// command's empowerment: always without one, otherwise only when the empowerment slot lists
    /// the command type.
    /// </summary>
    public bool CanPassDelegation<TCommand>() where TCommand : IDocumentCommand => CanPassDelegation(typeof(TCommand));

    public bool CanPassDelegation(Type commandType)
    {
        if (CommandDelegation == null)
            return true;
        var slot = CommandDelegation.GetEmpowermentSlot(Document);
        return slot != null && slot.DelegatedCommandsTypes.Any(x => x.IsAssignableFrom(commandType));
    }

    /// <summary>
    /// The first blank of a follow-up command for the same document and profile, or null when the
    /// document type offers no such command to the profile or the empowerment does not cover it.
    /// </summary>
    public TCommand CreateNestedCommand<TCommand>() where TCommand : DocumentCommand
    {
        if (Document?.Type == null || !CanPassDelegation<TCommand>())
            return null;
        var action = Document.Type.CommandTypeActionMap.GetValueOrDefault(typeof(TCommand));
        if (action == null || !action.CanExecute(Document, Profile))
            return null;
        var command = action.CreateBlanks(Document, Profile, false).OfType<TCommand>().FirstOrDefault();
        if (command != null)
            command.CommandDelegation ??= CommandDelegation;
        return command;
    }

    /// <summary>
    /// Like <see cref="CreateNestedCommand{TCommand}"/>, but a saved draft of the follow-up command
    /// by the same profile is preferred to a fresh blank.
    /// </summary>
    public TCommand CreateNestedCommand2<TCommand>() where TCommand : DocumentCommand
    {
        if (Document?.Type == null || !CanPassDelegation<TCommand>())
            return null;
        var action = Document.Type.CommandTypeActionMap.GetValueOrDefault(typeof(TCommand));
        if (action == null || !action.CanExecute(Document, Profile))
            return null;
        var command = action.CreateBlanks(Document, Profile, true).OfType<TCommand>().FirstOrDefault();
        if (command != null)
            command.CommandDelegation ??= CommandDelegation;
        return command;
    }

    /// <summary>The command's Comment where its type has one; null otherwise.</summary>
    public string GetComment() => GetType().GetProperty("Comment")?.GetValue(this) as string;

    public override string ToString() => $"{GetType().Name} {Id}";
}
