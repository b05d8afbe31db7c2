/*
 * Picks the note sticker shown to a receiver for a document by walking the document's history from
 * newest to oldest and asking each registered factory in turn whether it can build a sticker for
 * that entry.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers;

public class NoteStickerService : INoteStickerService
{
    private readonly IReadOnlyList<INoteStickerFactory> _noteStickerFactories;

    public NoteStickerService(IEnumerable<INoteStickerFactory> noteStickerFactories)
    {
        _noteStickerFactories = noteStickerFactories.ToList();
    }

    /// <inheritdoc />
    public NoteSticker? Get(Document document, Profile receiver)
    {
        // The first match wins: newest entry first, then factory order. The result is null when
        // the history is empty or no pair matches.
        foreach (DocumentHistoryItem historyItem in document.History.OrderByDescending(x => x.Date))
        {
            foreach (INoteStickerFactory noteStickerFactory in _noteStickerFactories)
            {
                if (noteStickerFactory.CanCreateNoteSticker(document, historyItem, receiver))
                    return noteStickerFactory.CreateNoteSticker(document, historyItem, receiver);
            }
        }

        return null;
    }
}
