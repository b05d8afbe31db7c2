/*
 * Removes a document's history items whose command type name starts with either of two
 * control-document command prefixes. The handler loads those items with their profile history
 * items and marks them for removal on the context.
 */
using Demands.Core.Data.DTO.Changes;
using Demands.Storage;
using Demands.Storage.DataServices.Handlers;
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;

namespace Demands.Infrastructure.Legacy.DocumentHistoryItems;

public class LegacyDeleteOldDocumentHistoryItemsChange : IChange
{
    public Guid DocumentId { get; set; }
}

public class LegacyDeleteOldDocumentHistoryItemsChangeHandler : GenericChangeHandler<LegacyDeleteOldDocumentHistoryItemsChange>
{
    protected override async Task HandleAsync(LegacyDeleteOldDocumentHistoryItemsChange change, DemandsContext context)
    {
        var deleteCommands = await context.DocumentHistoryItems
            .Include(x => x.ProfileHistoryItems)
            .Where(x => x.DocumentId == change.DocumentId)
            .Where(x => x.CommandType.StartsWith("Demands.Core.NewModel.FinishControlDocumentCommand") ||
                        x.CommandType.StartsWith("Demands.Core.NewModel.AcceptControlDocumentCommand"))
            .ToListAsync();

        if (deleteCommands.Any())
        {
            // Removal is only marked on the context; this handler does not save it.
            context.DocumentHistoryItems.RemoveRange(deleteCommands);
        }
    }
}
