using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

/// <summary>
/// Makes note stickers for one kind of history step: the note shown on a document for a receiver,
/// and the text shown for the step in a profile's history.
/// </summary>
public interface INoteStickerFactory
{
    bool CanCreateNoteSticker(Document document, DocumentHistoryItem historyItem, Profile receiver);

    NoteSticker CreateNoteSticker(Document document, DocumentHistoryItem historyItem, Profile receiver);

    bool CanCreateNoteSticker(ProfileHistoryItem historyItem);

    /// <summary>Whether the factory describes discussion message steps of a profile's history.</summary>
    bool CanCreateDiscussionNoteSticker(ProfileHistoryItem historyItem);

    string CreateNoteStickerText(ProfileHistoryItem historyItem);
}
