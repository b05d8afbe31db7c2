using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers;

public interface INoteStickerService
{
    /// <summary>The note shown to the receiver for the document's latest history item that has one; null when none.</summary>
    NoteSticker Get(Document document, Profile receiver);
}
