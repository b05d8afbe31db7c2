/*
 * Serves document reads through a cache and runs document commands inside transactions that are
 * serialized per document. ExecuteCommand wraps ResolveCommandAndExecute in ExecuteTransaction.
 * ExecuteTransaction waits on a semaphore for the document, marks the call context so a nested
 * transaction for the same document runs inline, opens a nested change list, saves it and then
 * notifies the cache. The command path finds the action for the command, checks access and
 * validation, snapshots the prior state, runs the action, records history, fires triggers and
 * hands rows to storage. Two dictionaries guarded by _sync hold the semaphores with a count of
 * callers, so entries disappear once the last caller for a document finishes.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.CommandPattern;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Jobs;
using Demands.Services.Profiles;
using Demands.Services.Public;
using Microsoft.Extensions.Logging;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Services
{
    internal class DocumentService : BaseService, IDocumentService
    {
        private DocumentCache _documentCache;
        private ICounterUpdateService _counterUpdateService;
        /// <summary>
        /// Guards both lock dictionaries, since Dictionary is not safe for concurrent use.
        /// </summary>
        private readonly object _sync;
        /// <summary>
        /// One semaphore of count 1 per document id, so only one transaction per document runs at a
        /// time.
        /// </summary>
        private readonly Dictionary<Guid, SemaphoreSlim> _lockMap;
        /// <summary>
        /// Callers that registered for a document's semaphore and have not finished yet; when the
        /// last one leaves, both entries are removed.
        /// </summary>
        private readonly Dictionary<Guid, int> _lockCounterMap;
        private Microsoft.Extensions.Logging.ILogger<DocumentService> _documentLogger;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        public DocumentService(DocumentCache documentCache, ICounterUpdateService counterUpdateService
            , Microsoft.Extensions.Logging.ILogger<DocumentService> logger)
        {
            _documentCache = documentCache;
            _counterUpdateService = counterUpdateService;
            _documentLogger = logger;
            _sync = new object();
            _lockMap = new Dictionary<Guid, SemaphoreSlim>();
            _lockCounterMap = new Dictionary<Guid, int>();
            // Same logger instance as _documentLogger, kept under the non-generic interface.
            _logger = _documentLogger;
        }

        public async Task<DocumentDetails> GetDetails(Guid documentId)
        {
            return await _documentCache.GetDetails(documentId);
        }

        public async Task<Document> Get(Guid documentId)
        {
            // ExecuteTransaction is handed to the cache as a callback.
            return await _documentCache.GetDocument(documentId, ExecuteTransaction);
        }

        public async Task<List<Tag>> GetTags(Guid documentId)
        {
            return await _documentCache.GetTags(documentId);
        }

        public async Task<List<DiscussionMessageInfo>> GetDiscussion(Guid documentId)
        {
            return await _documentCache.GetDiscussion(documentId);
        }

        public async Task<DocumentDetails> GetDetailsBypassCache(Guid documentId)
        {
            return await _documentCache.GetDetailsBypassCache(documentId, ExecuteTransaction);
        }

        public async Task<Document> GetBypassCache(Guid documentId)
        {
            var details = await _documentCache.GetDetailsBypassCache(documentId, ExecuteTransaction);
            // A missing details record yields null instead of throwing.
            return details?.Document;
        }

        /// <summary>
        /// Runs the checks of ResolveCommandAndExecute without executing, but calls ValidateAsync
        /// before CanExecute, whereas execution checks access first.
        /// </summary>
        public async Task ValidateCommand(DocumentCommand command)
        {
            var type = command.Document.Type;
            var action = type.GetActionFor(command);

            if (action == null)
                throw new InvalidOperationException($"На команду '{command.GetType().Name}' не зарегистрировано действие для типа документа '{type}'");
            // A missing profile is filled with the current user's profile and stays on the
            // command, so a later execution uses the same profile.
            command.Profile ??= User.Profile;

            await action.ValidateAsync(command);

            if (!action.CanExecute(command.Document, command.Profile))
                throw new ValidationException("Действие " + action.GetType().Name + " над документом недоступно пользователю");
        }

        /// <summary>
        /// Builds a draft with the given id or a fresh one, takes the first blank of the type's
        /// create action and executes it, so creation goes through the same checks, locking and
        /// saving as any command.
        /// </summary>
        public async Task<Document> CreateNewDocument(DocumentType type, Profile profile, Guid? documentId = null)
        {
            var draft = type.SafeCreateDraft(profile, documentId ?? Guid.NewGuid());
            var createCommand = draft.Type.CreateAction.CreateBlanks(draft, profile, true).FirstOrDefault();
            await ExecuteCommand(createCommand); //проверка и запись
            return draft;
        }

        public async Task ExecuteCommand(DocumentCommand command)
        {
            // The body returns command.Document so that ExecuteTransaction can pass the changed
            // document to the cache after saving.
            await ExecuteTransaction(command.Document.Id, async () =>
            {
                await ExecuteDocumentCommandCore(command);
                return command.Document;
            });
        }

        public async Task ExecuteTransaction(Guid documentId, Func<Task<Document>> transaction)
        {
            // The key is per document, so a nested call for a different document still takes that
            // document's own lock.
            string contextKey = "command" + documentId.ToString();
            // Already inside a transaction for this document in the same flow: waiting on the
            // count-1 semaphore again would never return, so the body runs directly and the outer
            // call does the saving and the cache notification.
            if (CallContext.GetData(contextKey) != null)
            {
                await transaction();
                return;
            }

            SemaphoreSlim semaphore;
            // The caller is registered before waiting, so cleanup by another finishing caller
            // cannot remove a semaphore this caller is about to wait on.
            lock (_sync)
            {
                semaphore = _lockMap.GetOrAdd(documentId, key => new SemaphoreSlim(1));
                _lockCounterMap[documentId] = _lockCounterMap.GetOrDefault(documentId) + 1;
            }

            try
            {
                // The wait happens outside _sync, so other callers can register and finish
                // meanwhile.
                await semaphore.WaitAsync();
                CallContext.SetData(contextKey, new object());
                // Changes made by the body are collected in a fresh nested list and saved only
                // after the body returns; if the body throws, saving and the cache notification
                // are skipped.
                ChangeStorage.NewNestedList();

                var document = await transaction();

                await ChangeStorage.SaveNestedListChanges();

                await _documentCache.OnDocumentChange(document);

                CallContext.FreeNamedDataSlot(contextKey);
            }
            finally
            {
                // Release and count-down run under the same lock as registration. Example: callers
                // A and B on one document raise the counter to 2; A finishes, reads 2 and stores
                // 1; B finishes, reads 1 and removes both entries, so the next caller creates a
                // new semaphore.
                lock (_sync)
                {
                    semaphore.Release();

                    var documentCommandCounter = _lockCounterMap[documentId];
                    _lockCounterMap[documentId] = documentCommandCounter - 1;

                    if (documentCommandCounter <= 1)
                    {
                        _lockCounterMap.Remove(documentId);
                        _lockMap.Remove(documentId);
                    }
                }
            }
        }

        public List<DocumentCommand> GetAllCommandsBlanksFor(Document document, Profile profile)
        {
            // Flattens the blanks of every action available to the profile into one list.
            return GetAllActionsFor(document, profile).SelectMany(x => x.CreateBlanks(document, profile, true)).ToList();
        }

        public List<TDocumentCommand> GetCommandsBlanksFor<TDocumentCommand>(Document document, Profile profile)
            where TDocumentCommand : IDocumentCommand
        {
            var action = GetActionFor<TDocumentCommand>(document, profile);
            // An unavailable action gives an empty list instead of null.
            return action != null ? action.CreateBlanks(document, profile, true).Cast<TDocumentCommand>().ToList() : new List<TDocumentCommand>();
        }

        public IDocumentAction GetActionFor<TDocumentCommand>(Document document, Profile profile) where TDocumentCommand : IDocumentCommand
        {
            // Null when no available action handles this command type; SingleOrDefault throws if
            // more than one does.
            return GetAllActionsFor(document, profile).SingleOrDefault(x => x.CommandType == typeof(TDocumentCommand));
        }

        public List<IDocumentAction> GetAllActionsFor(Document document, Profile profile)
        {
            // The client application comes from the user service and, when that is null, from the
            // business transaction context.
            return document.Type.GetActionsFor(document, profile, UserService.ClientApplication ?? BussinessTransactionContext.ClientApplication);
        }
        #region Приватное


        private async Task ExecuteDocumentCommandCore(DocumentCommand command)
        {
            await ResolveCommandAndExecute(command);
        }

        /// <summary>
        /// Поиск Action для команды и выполнение его CanExecute и Execute
        /// </summary>
        /// <param name="command"></param>
        private async Task ResolveCommandAndExecute(DocumentCommand command)
        {
            var type = command.Document.Type;
            var action = type.GetActionFor(command);

            if (action == null)
                throw new InvalidOperationException($"На команду '{command.GetType().Name}' не зарегистрировано действие для типа документа '{type}'");
            command.Profile ??= User.Profile;

            // Access is checked before ValidateAsync here, and a refusal is logged as a warning
            // before throwing.
            if (!action.CanExecute(command.Document, command.Profile))
            {
                var message = "Действие " + action.GetType().Name + " над документом недоступно пользователю";

                _logger.LogWarning("Validation {Message}", message);
                throw new ValidationException(message);
            }

            await action.ValidateAsync(command);

            // подготавливаем события для обмена с ARM Обменов
            if (!(command is CreateDocumentCommand))
            {
                // The snapshot is taken before ExecuteAsync, so the counter service and storage
                // get the state before the change; a creation has no prior state and skips this.
                var defferedDoc = command.Document.ToDataDTO();
                _counterUpdateService.OnBeforeUpdateDocument(defferedDoc);
                DocumentStorage.AddOriginalSnapshotForUpdate(defferedDoc);
            }

            // Ставте log-context для обработки команды. 
            // Все записи в логе внутри этой скобки автоматически получат DocumentNumber, DocumentId и CommandId
            using var _ = _documentLogger.BeginScope(new Dictionary<string, object>
            {
                {"DocumentNumber", command.Document.Number},
                {"DocumentId", command.Document.Id},
                {"CommandId", command.Id}
            });

            _documentLogger.LogDebug("Executing action {Action}", action.GetType().Name);

            await action.ExecuteAsync(command); // главная работа команды
            AddDocumentHistoryItem(command);    // история
            await OnActionExecuted(action, command);    // действия после команды

            // This second snapshot is taken after the action and its triggers have run, so it
            // carries the final state.
            var document = command.Document.ToDataDTO();
            // Relies on command.HistoryItem, which AddDocumentHistoryItem sets above, so the
            // history step must stay before this line.
            DocumentStorage.SaveHistoryItem(document, command.HistoryItem);    // запись истории в БД
            PendingJobs.AddDocumentTokensChangedJob(command.Document);  // задача на обработку изменения маркеров
            DocumentStorage.Update(document); // запись строки документа
            if (command is CreateDocumentCommand)
            {
                _counterUpdateService.OnNewDocument(document);
            }
            else
            {
                _counterUpdateService.OnAfterUpdateDocument(document);  // события для обмена с ARM Обменом
            }

            // Обновление Blank команды
            var blank = command.Document.CommandDrafts.SingleOrDefault(x => x.Id == command.Id);
            // The draft of the executed command shares its id; it is removed from the document and
            // from storage so it is not offered again.
            if (blank != null)
            {
                command.Document.CommandDrafts.Remove(blank);
                CommandDraftStorage.Delete(blank); //чистка комадного состояния
            }
        }

        /// <summary>
        /// Each trigger registered for the action runs if its CanExecute allows it, in the order
        /// given, and is followed right away by its own triggers.
        /// </summary>
        private async Task OnActionExecuted(IDocumentAction action, IDocumentCommand args)
        {
            var triggers = args.Document.Type.GetTriggersFor(action);

            foreach (var actionTrigger in triggers)
            {
                if (actionTrigger.CanExecute(args))
                {
                    _documentLogger.LogDebug("Executing trigger {Trigger} from {Action}", actionTrigger.GetType().Name, action.GetType().Name);

                    await actionTrigger.Execute(args);
                    await OnTriggerExecuted(actionTrigger, args);
                }
            }
        }

        /// <summary>
        /// Triggers of a trigger run, but their own triggers are not looked up, so chains stop at
        /// two levels.
        /// </summary>
        private async Task OnTriggerExecuted(IDocumentTrigger trigger, IDocumentCommand args)
        {
            var triggers = args.Document.Type.GetTriggersFor(trigger);

            foreach (var actionTrigger in triggers)
            {
                if (actionTrigger.CanExecute(args))
                {
                    _documentLogger.LogDebug("Executing nested trigger {Trigger} from {ParentTrigger}", actionTrigger.GetType().Name, trigger.GetType().Name);
                    await actionTrigger.Execute(args);
                }
            }
        }

        /// <summary>
        /// The item carries the current system time and is also stored on the command for the later
        /// SaveHistoryItem call.
        /// </summary>
        private void AddDocumentHistoryItem(DocumentCommand command)
        {
            var item = new DocumentHistoryItem()
            {
                Profile = command.Profile,
                Command = command,
                Date = SystemTime.Now
            };

            command.Document.History.Add(item);
            command.HistoryItem = item;
        }
        #endregion
    }
}
