using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Commands;

namespace Demands.Core.Data.API;

/// <summary>Queues saving and removing the unsent command drafts of documents.</summary>
public static class CommandDraftStorage
{
    /// <summary>Stores the draft of the command, replacing the one with the same id.</summary>
    public static void Upsert(DocumentCommand command)
    {
        ArgumentNullException.ThrowIfNull(command);
        ChangeStorage.Update(command.ToDraftDataDTO());
    }

    /// <summary>Removes the stored draft with the id of the command.</summary>
    public static void Delete(DocumentCommand command)
    {
        ArgumentNullException.ThrowIfNull(command);
        // Only the id is needed to remove the draft, so the command is not serialized again.
        ChangeStorage.Delete(new CommandDraftDataDTO
        {
            Id = command.Id,
            DocumentId = command.Document?.Id ?? Guid.Empty
        });
    }
}
