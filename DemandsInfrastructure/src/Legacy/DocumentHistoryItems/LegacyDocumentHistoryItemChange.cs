/*
 * Sets the command JSON of one document history item, found by its key, and marks the item as
 * updated on the context.
 */
using Demands.Core.Data.DTO.Changes;
using Demands.Storage;
using Demands.Storage.DataServices.Handlers;

namespace Demands.Infrastructure.Legacy.DocumentHistoryItems;

public class LegacyDocumentHistoryItemChange : IChange
{
    public Guid Id { get; set; }
    public string? CommandJson { get; set; }
}

public class LegacyDocumentHistoryItemChangeHandler : GenericChangeHandler<LegacyDocumentHistoryItemChange>
{
    protected override void Handle(LegacyDocumentHistoryItemChange change, DemandsContext context)
    {
        var item = context.DocumentHistoryItems.Find(change.Id);
        // An id with no stored item is ignored without error.
        if (item is not null)
        {
            // A null CommandJson is written as given, which clears the stored value.
            item.CommandJson = change.CommandJson;
            context.DocumentHistoryItems.Update(item);
        }
    }
}
