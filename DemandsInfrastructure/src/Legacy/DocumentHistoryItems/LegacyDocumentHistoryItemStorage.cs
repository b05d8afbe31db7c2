/*
 * Queues legacy history-item changes rather than touching the database: each method adds a change
 * object to ChangeStorage, and the matching change handler applies it.
 */
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Infrastructure.Public.Legacy;

namespace Demands.Infrastructure.Legacy.DocumentHistoryItems;

public class LegacyDocumentHistoryItemStorage : ILegacyDocumentHistoryItemStorage
{
    public void UpdateCommandJson(DocumentHistoryItemDataDTO item)
    {
        ChangeStorage.Add(new LegacyDocumentHistoryItemChange
        {
            CommandJson = item.CommandJson,
            Id = item.Id
        });
    }

    public void DeleteOldItems(Guid documentId)
    {
        ChangeStorage.Add(new LegacyDeleteOldDocumentHistoryItemsChange
        {
            DocumentId = documentId,
        });
    }
}
