using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers;

/// <summary>
/// Makes the note shown to a receiver for history items of commands of type
/// <typeparamref name="TCommand"/>: the subclass gives the text.
/// </summary>
public abstract class NoteStickerFactory<TCommand> : INoteStickerFactory where TCommand : DocumentCommand
{
    public virtual bool CanCreateNoteSticker(Document document, DocumentHistoryItem historyItem, Profile receiver) =>
        historyItem?.Command is TCommand;

    public NoteSticker CreateNoteSticker(Document document, DocumentHistoryItem historyItem, Profile receiver) =>
        new() { Text = GetText(document, (TCommand)historyItem.Command, receiver) };

    public virtual bool CanCreateNoteSticker(ProfileHistoryItem historyItem) => false;

    public virtual bool CanCreateDiscussionNoteSticker(ProfileHistoryItem historyItem) => false;

    public virtual string CreateNoteStickerText(ProfileHistoryItem historyItem) => null;

    protected abstract string GetText(Document document, TCommand command, Profile receiver);
}
