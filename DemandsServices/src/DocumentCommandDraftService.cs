/*
 * Saves a document command as a draft after checking that the document type maps the command to an
 * action the command's profile may execute. Saving runs under a lock keyed by command id: upsert
 * into draft storage, commit at repeatable-read isolation, notify the document cache, then refresh
 * the document's in-memory draft list.
 */
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Services.Public;
using Solo.Toolbox.Common;

namespace Demands.Services;

public sealed class DocumentCommandDraftService : IDocumentCommandDraftService
{
    /// <summary>
    /// Static, so the lock for a given command id is shared by every instance of the service.
    /// </summary>
    private static readonly KeyLock<Guid> SaveDraftLock = new();

    private readonly DocumentCache _documentCache;

    public Task SaveDraft(DocumentCommand command) 
    {
        // Validation runs before any task exists, so a missing or forbidden action throws straight
        // to the caller rather than inside the returned task.
        Validate(command);

        return ProcessDraftSaving(command);
    }

    private void Validate(DocumentCommand command)
    {
        var document = command.Document;

        var documentType = document.Type;

        var action = documentType.GetActionFor(command);

        if (action is null)
        {
            throw new InvalidOperationException($"На команду '{command.GetType().Name}' не зарегистрировано действие для типа документа '{documentType}'");
        }
        
        if (!action.CanExecute(document, command.Profile))
        {
            throw new InvalidOperationException($"Действие {action.GetType().Name} над документом недоступно пользователю");
        }
    }

    private async Task ProcessDraftSaving(DocumentCommand command)
    {
        try
        {
            await SaveDraftLock.EnterLock(command.Id);

            CommandDraftStorage.Upsert(command);

            await ChangeStorage.SaveChanges(SaveIsolationLevel.RepeatableRead);

            await _documentCache.OnSaveCommandDraft(command);

            var list = command.Document.CommandDrafts.ToList();

            // Removing by id before appending makes a resaved draft replace its old entry: drafts
            // [A, B] with B resaved become [A, B'].
            list.RemoveAll(x => x.Id == command.Id);
            
            list.Add(command);
            
            command.Document.CommandDrafts = list;
        }
        finally
        {
            SaveDraftLock.ExitLock(command.Id);
        }
    }

    public DocumentCommandDraftService(DocumentCache documentCache)
    {
        _documentCache = documentCache;
    }
}
