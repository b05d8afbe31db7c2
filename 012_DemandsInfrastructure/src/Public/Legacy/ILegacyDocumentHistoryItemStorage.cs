using Demands.Core.Data.DTO;

namespace Demands.Infrastructure.Public.Legacy;

/// <summary>
/// Writes to document history items kept in their legacy form; the writes are queued as changes.
/// </summary>
public interface ILegacyDocumentHistoryItemStorage
{
    /// <summary>Replaces the stored command JSON of the item.</summary>
    void UpdateCommandJson(DocumentHistoryItemDataDTO item);

    /// <summary>Deletes the document's history items of the old control commands.</summary>
    void DeleteOldItems(Guid documentId);
}
