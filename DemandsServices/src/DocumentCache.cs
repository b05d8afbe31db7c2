/*
 * Keeps per-document details (the document data with its command drafts, tags, discussion
 * summaries, access history and notification settings) in an IMemoryCache under a key built from
 * the document id. On a miss it loads them through IDocumentDataService inside a fresh DI scope.
 * Reads go through Get, Check or GetDetailsBypassCache, while the On... handlers change the cached
 * object in place through Update, which does nothing when no entry is cached. Every path that
 * loads or changes an entry serializes callers of the same document on a per-id SemaphoreSlim from
 * _lockMap, and _lockCounterMap counts the callers using it so it can be dropped when the last one
 * leaves. Documents returned as models first pass through the migration patch provider.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Profiles;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Document = Demands.Core.Model.Documents.Document;

namespace Demands.Services
{
    /// <summary>
    /// Shared cache of DocumentDetailsDataDTO per document; the cached instance itself is handed to
    /// readers and mutated by the update handlers.
    /// </summary>
    public class DocumentCache
    {
        private IMemoryCache cache;
        /// <summary>
        /// Load creates and disposes one scope from this per database read.
        /// </summary>
        private IServiceScopeFactory scopeFactory;
        private IDocumentMigrationPatchProvider documentMigrationPatchProvider;

        /// <summary>
        /// An entry stays cached while it is read at least once a minute; after a minute without
        /// access it is evicted and the next read reloads it.
        /// </summary>
        private readonly TimeSpan _slidingExpiration = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Guards both dictionaries below, which are plain Dictionary instances and are only
        /// touched inside lock(_sync).
        /// </summary>
        private readonly object _sync;
        /// <summary>
        /// One semaphore per document id currently in use, so callers working on different
        /// documents never wait on each other.
        /// </summary>
        private readonly Dictionary<Guid, SemaphoreSlim> _lockMap;
        /// <summary>
        /// Number of callers currently holding or waiting on the semaphore of an id; when it
        /// reaches zero, the id is removed from both maps.
        /// </summary>
        private readonly Dictionary<Guid, int> _lockCounterMap;

        public DocumentCache(IMemoryCache cache, IServiceScopeFactory scopeFactory, IDocumentMigrationPatchProvider documentMigrationPatchProvider)
        {
            this.cache = cache;
            this.scopeFactory = scopeFactory;
            this.documentMigrationPatchProvider = documentMigrationPatchProvider;

            _sync = new object();
            _lockMap = new Dictionary<Guid, SemaphoreSlim>();
            _lockCounterMap = new Dictionary<Guid, int>();
        }

        /// <summary>
        /// Returns the converted cached details as they are, without running the migration patches
        /// that GetDetailsBypassCache applies.
        /// </summary>
        internal async Task<DocumentDetails> GetDetails(Guid documentId)
        {
            var details = await Get(documentId);       // This will load from db and save for subsequent usage in cache.

            return details.FromDataDTO();
        }

        /// <summary>
        /// The cached DocumentDataDTO instance itself goes to the patch provider, so in-place
        /// prepatches also affect what stays in the cache; a missing document yields null.
        /// </summary>
        internal async Task<Document> GetDocument(Guid documentId, DocumentTransaction documentTransaction)
        {
            var details = await Get(documentId);       // This will load from db and save for subsequent usage in cache.
            var document = details?.Document;

            return await GetDocumentUsingPatches(document, documentTransaction);
        }

        /// <summary>
        /// A document that does not exist yields an empty list rather than null.
        /// </summary>
        internal async Task<List<Tag>> GetTags(Guid documentId)
        {
            var details = await Get(documentId);       // This will load from db and save for subsequent usage in cache.

            if (details == null)
                return new List<Tag>();

            return details.Tags
                .Select(x => x.FromDataDTO()).ToList();
        }

        /// <summary>
        /// A document that does not exist yields an empty list rather than null.
        /// </summary>
        internal async Task<List<DiscussionMessageInfo>> GetDiscussion(Guid documentId)
        {
            var details = await Get(documentId);        // This will load from db and save for subsequent usage in cache.

            if (details == null)
                return new List<DiscussionMessageInfo>();

            return details.Discussion
                .Select(x => x.FromDataDTO()).ToList();
        }

        /// <summary>
        /// Always reads from the data service; when an entry is already cached it is left
        /// untouched, and the fresh load is returned instead of the cached one.
        /// </summary>
        internal async Task<DocumentDetails> GetDetailsBypassCache(Guid documentId, DocumentTransaction documentTransaction)
        {
            var document = await Load(documentId);

            var cacheKey = GetCacheKey(documentId);
            // The cached entry is not replaced, so in-place changes already applied to it by the
            // handlers are kept.
            if (cache.Get(cacheKey) is DocumentDetailsDataDTO)                      // Already cached, no need to store the loaded details
                return await GetDetailsUsingPatches(document, documentTransaction);

            SemaphoreSlim semaphore;
            lock (_sync)                                            // lock is needed to allow only 1 join on _lockMap or lockCounter
            {
                semaphore = _lockMap.GetOrAdd(documentId, (key) =>
                {
                    return new SemaphoreSlim(1);       // Use SemaphoreSlim to support async operations
                });
                _lockCounterMap[documentId] = _lockCounterMap.GetOrDefault(documentId) + 1;     // Amount of threads that use this lock
            }
            try
            {
                await semaphore.WaitAsync();            // Only one thread per document passes, all others wait

                if (cache.Get(cacheKey) is DocumentDetailsDataDTO)              // Double-Check in case there were other waiting threads
                    return await GetDetailsUsingPatches(document, documentTransaction);

                // Stored only when no other caller cached an entry while this one waited.
                cache.Set(cacheKey, document, new MemoryCacheEntryOptions()
                {
                    SlidingExpiration = _slidingExpiration
                });
            }
            finally
            {
                lock (_sync)                            // lock is needed to allow only 1 leave on _lockMap or lockCounter
                {
                    semaphore.Release();
                    var counter = _lockCounterMap[documentId];
                    _lockCounterMap[documentId] = counter - 1;          // Aquire current counter
                    if (counter <= 1)                       // If this is the last thread (1 means that it is this last thread)
                    {                                               // Clear to save memory
                        _lockCounterMap.Remove(documentId);
                        _lockMap.Remove(documentId);
                    }
                }
            }
            // Reached after the fresh load was stored, so the returned model comes from the same
            // DTO that is now cached.
            return await GetDetailsUsingPatches(document, documentTransaction);
        }

        /// <summary>
        /// Replaces a draft with the same Id or appends a new one; e.g. drafts [A, B] and a saved
        /// B' give [A, B'], with the saved draft always last.
        /// </summary>
        internal async Task OnSaveCommandDraft(DocumentCommand command)
        {
            // Nobody has this and it is not saved, so update will update nothing, we don't need to add it here
            await Update(command.Document.Id, x =>
            {
                // Works on a copy and assigns it back, so the property receives a new list
                // instance.
                var commandDrafts = x.Document.CommandDrafts.ToList();
                commandDrafts.RemoveAll(e => e.Id == command.Id);
                commandDrafts.Add(command.ToDraftDataDTO());
                x.Document.CommandDrafts = commandDrafts;
            });
        }

        /// <summary>
        /// Replaces the whole document DTO including its history; tags, discussion and other parts
        /// of the cached details stay as they are.
        /// </summary>
        internal async Task OnDocumentChange(Document document)
        {
            await Update(document.Id, x =>
            {
                x.Document = document.ToDataDTOWithHistory();
            });
        }

        /// <summary>
        /// Adds a summary entry for the new message at index 0, so newer messages come before older
        /// ones in the cached discussion.
        /// </summary>
        public async Task OnNewDiscussionMessage(DiscussionMessage message)
        {
            var messageDTO = message.ToDataDTO();
            await Update(message.DocumentId, x =>
            {
                var dmi = x.Discussion.ToList();
                // The sender profile id is recomputed with Profile.GenerateId from the type, real
                // employee id and appointment id, and readers come from the message's existing
                // readouts.
                dmi.Insert(0, new DiscussionMessageInfoDataDTO()
                {
                    Id = messageDTO.Id,
                    SenderProfile = new ProfileDataDTO()
                    {
                        Id = Profile.GenerateId(messageDTO.SenderProfileType,
                            messageDTO.SenderProfileRealEmployeeId,
                            messageDTO.SenderProfileAppointmentId),
                        Type = messageDTO.SenderProfileType,
                        RealEmployeeId = messageDTO.SenderProfileRealEmployeeId,
                        AppointmentId = messageDTO.SenderProfileAppointmentId
                    },
                    Receivers = messageDTO.Receivers.ToList(),
                    AttachmentsCount = messageDTO.Attachments.Count,
                    ReadersEmployeesIds = messageDTO.Readouts.Select(r => r.ReaderProfileRealEmployeeId).ToList()
                });
                x.Discussion = dmi;
            });
        }

        /// <summary>
        /// An empty list returns at once without taking the per-document lock.
        /// </summary>
        public async Task OnReadDiscussionMessages(Guid documentId, List<DiscussionMessageReadout> messageReadouts)
        {
            if (messageReadouts.IsEmpty())
                return;

            await Update(documentId, x =>
            {
                // Readouts are grouped per message, and each group's reader employee ids are
                // appended to that message's summary; messages not in the cached discussion are
                // skipped.
                messageReadouts.GroupBy(r => r.Message.Id).ForEach(r =>
                {
                    // SingleOrDefault throws if two cached summaries share the same id.
                    var message = x.Discussion.SingleOrDefault(m => m.Id == r.Key);
                    if (message != null)
                    {
                        var rids = message.ReadersEmployeesIds.ToList();
                        rids.AddRange(r.Select(rr => rr.ReaderProfile.RealEmployee.Id));
                        message.ReadersEmployeesIds = rids;
                    }
                });
            });
        }

        /// <summary>
        /// Only the attachment count of the cached summary is refreshed from the edited message.
        /// </summary>
        public async Task OnEditDiscussionMessage(DiscussionMessage message)
        {
            var messageDTO = message.ToDataDTO();
            await Update(message.DocumentId, x =>
            {
                var dmi = x.Discussion.ToList();
                // The list is a copy, but the summary found is the same object held in the cache,
                // so setting its count changes the cached entry without assigning the list back.
                var dtm = dmi.FirstOrDefault(a => a.Id == messageDTO.Id);
                dtm.AttachmentsCount = messageDTO.Attachments.Count;
            });
        }

        public async Task OnAddTag(Tag tag)
        {
            await Update(tag.DocumentId, x =>
            {
                var tags = x.Tags.ToList();
                tags.Add(tag.ToDataDTO());
                x.Tags = tags;
            });
        }

        /// <summary>
        /// Removes every tag with the same Id; when none matches, the list is unchanged.
        /// </summary>
        public async Task OnRemoveTag(Tag tag)
        {
            await Update(tag.DocumentId, x =>
            {
                var tags = x.Tags.ToList();
                tags.RemoveAll(t => t.Id == tag.Id);
                x.Tags = tags;
            });
        }

        /// <summary>
        /// Appends the item as given, without looking for an existing entry.
        /// </summary>
        public async Task OnAddAccessHistoryItem(Guid documentId, DocumentAccessHistoryItemDataDTO item)
        {
            await Update(documentId, x =>
            {
                var accessHistory = x.AccessHistory.ToList();
                accessHistory.Add(item);
                x.AccessHistory = accessHistory;
            });
        }

        /// <summary>
        /// Upsert keyed on profile id, event and attachment id: a matching entry only gets the new
        /// Time, otherwise the item is appended.
        /// </summary>
        public async Task OnAddOrUpdateTimeAccessHistoryItem(Guid documentId, DocumentAccessHistoryItemDataDTO item)
        {
            await Update(documentId, x =>
            {
                // SingleOrDefault throws if more than one entry matches the key.
                var accessHistoryItem = x.AccessHistory.SingleOrDefault(i => i.Profile.Id == item.Profile.Id 
                    && i.Event == item.Event
                    && i.AttachmentId == item.AttachmentId);
                if (accessHistoryItem == null)
                {
                    var accessHistory = x.AccessHistory.ToList();
                    accessHistory.Add(item);
                    x.AccessHistory = accessHistory;
                }
                else
                {
                    accessHistoryItem.Time = item.Time;
                }
            });
        }

        /// <summary>
        /// Keeps one settings entry per employee: an existing entry only takes the new discussion
        /// notification behavior, otherwise the converted settings are added.
        /// </summary>
        public async Task OnSetNotificationSettings(DocumentNotificationSettings settings)
        {
            await Update(settings.DocumentId, x =>
            {
                var nss = x.NotificationSettings.ToList();
                var ns = nss.FirstOrDefault(ns => ns.EmployeeId == settings.Employee.Id);
                if (ns != null)
                {
                    ns.DiscussionNotificationBehavior = settings.DiscussionNotificationBehavior;
                }
                else
                {
                    nss.Add(settings.ToDataDTO());
                }
                x.NotificationSettings = nss;
            });
        }

        /// <summary>
        /// Runs the update delegate on the cached instance while holding the document's semaphore,
        /// so concurrent handlers for one document apply one after another. When nothing is cached,
        /// nothing changes, and the next Get reads the state from the data service.
        /// </summary>
        private async Task Update(Guid documentId, Action<DocumentDetailsDataDTO> update)
        {
            SemaphoreSlim semaphore;
            lock (_sync)
            {
                semaphore = _lockMap.GetOrAdd(documentId, (key) =>
                {
                    return new SemaphoreSlim(1);
                });
                _lockCounterMap[documentId] = _lockCounterMap.GetOrDefault(documentId) + 1;
            }
            try
            {
                await semaphore.WaitAsync();
                // The delegate changes the object that is stored in the cache, so no cache.Set is
                // needed afterwards.
                if (cache.Get(GetCacheKey(documentId)) is DocumentDetailsDataDTO cached)
                {
                    update(cached);
                }
            }
            finally
            {
                // Same release sequence as in Get: release the semaphore, decrement the counter,
                // and drop both map entries when this was the last user.
                lock (_sync)
                {
                    semaphore.Release();
                    var counter = _lockCounterMap[documentId];
                    _lockCounterMap[documentId] = counter - 1;
                    if (counter <= 1)
                    {
                        _lockCounterMap.Remove(documentId);
                        _lockMap.Remove(documentId);
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates the predicate on the cached details, loading and caching them first on a miss.
        /// When the document does not exist, the predicate receives null, so it must accept null.
        /// </summary>
        public async Task<bool> Check(Guid documentId, Func<DocumentDetailsDataDTO, bool> check)
        {
            var cacheKey = GetCacheKey(documentId);
            // Fast path without any locking when the entry is already cached.
            if (cache.Get(cacheKey) is DocumentDetailsDataDTO cached)
                return check(cached);

            SemaphoreSlim semaphore;
            lock (_sync)
            {
                semaphore = _lockMap.GetOrAdd(documentId, (key) =>
                {
                    return new SemaphoreSlim(1);
                });
                _lockCounterMap[documentId] = _lockCounterMap.GetOrDefault(documentId) + 1;
            }
            try
            {
                await semaphore.WaitAsync();
                if (cache.Get(cacheKey) is DocumentDetailsDataDTO cache2)
                    return check(cache2);

                var document = await Load(documentId);
                // A missing document is not cached, so each later check reloads from the data
                // service.
                if (document == null)
                    return check(document);

                cache.Set(cacheKey, document, new MemoryCacheEntryOptions()
                {
                    SlidingExpiration = _slidingExpiration
                });

                return check(document);
            }
            finally
            {
                lock (_sync)
                {
                    semaphore.Release();
                    var counter = _lockCounterMap[documentId];
                    _lockCounterMap[documentId] = counter - 1;
                    if (counter <= 1)
                    {
                        _lockCounterMap.Remove(documentId);
                        _lockMap.Remove(documentId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached details for the specified document id.
        /// If they are not in the cache, they get loaded from DB and stored in the cache.
        /// Returns null if the document is not in the DB.
        /// </summary>
        private async Task<DocumentDetailsDataDTO> Get(Guid documentId)
        {
            // Fast path without any locking when the entry is already cached.
            var cacheKey = GetCacheKey(documentId);
            if (cache.Get(cacheKey) is DocumentDetailsDataDTO cached)
                return cached;

            SemaphoreSlim semaphore;                // To pause threads with the same key
            lock (_sync)                            // lock is needed to allow only 1 join on _lockMap or lockCounter
            {
                semaphore = _lockMap.GetOrAdd(documentId, (key) =>
                {
                    return new SemaphoreSlim(1);       // Use SemaphoreSlim to support async operations
                });
                _lockCounterMap[documentId] = _lockCounterMap.GetOrDefault(documentId) + 1;     // Amount of threads that use this lock
            }
            try
            {
                await semaphore.WaitAsync();            // Only one thread per document passes, all others wait

                if (cache.Get(cacheKey) is DocumentDetailsDataDTO cache2)             // Double-Check in case there were other waiting threads
                    return cache2;

                var document = await Load(documentId);

                // Null results are not cached, so every request for a missing document reaches the
                // data service again.
                if (document == null)
                    return null;

                cache.Set(cacheKey, document, new MemoryCacheEntryOptions()
                {
                    SlidingExpiration = _slidingExpiration
                });

                return document;
            }
            finally
            {
                lock (_sync)                            // lock is needed to allow only 1 leave on _lockMap or lockCounter
                {               
                    semaphore.Release();
                    // Example: callers A and B on one id raise the counter to 2; A leaves reading
                    // 2 and stores 1, so the entries stay; B reads 1, stores 0 and removes both.
                    var counter = _lockCounterMap[documentId];
                    _lockCounterMap[documentId] = counter - 1;          // Aquire current counter
                    if (counter <= 1)                       // If this is the last thread (1 means that it is this last thread)
                    {                                               // Clear to save memory
                        _lockCounterMap.Remove(documentId);
                        _lockMap.Remove(documentId);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: prepatches change the DTO before conversion, then the patches work on the
        /// converted model together with the DTO and the transaction. A null DTO gives a null
        /// result.
        /// </summary>
        private async Task<Document> GetDocumentUsingPatches(DocumentDataDTO dataDTO, DocumentTransaction documentTransaction)
        {
            documentMigrationPatchProvider.ApplyPrepatches(dataDTO);

            // Convert to model
            var entity = dataDTO?.FromDataDTO();
            if (entity == null)
            {
                return null;
            }

            await documentMigrationPatchProvider.ApplyPatches(entity, dataDTO, documentTransaction);

            return entity;
        }

        /// <summary>
        /// Same prepatch, convert and patch order as GetDocumentUsingPatches, but only the Document
        /// part of the details is patched; tags and discussion are converted as they are.
        /// </summary>
        private async Task<DocumentDetails> GetDetailsUsingPatches(DocumentDetailsDataDTO details, DocumentTransaction documentTransaction)
        {
            if (details == null)
            {
                return null;
            }

            // The prepatches are directly attaches to the DataDTO (in-place patch)
            var dataDTO = details.Document;
            documentMigrationPatchProvider.ApplyPrepatches(dataDTO);

            // Convert to model
            var entity = details.FromDataDTO();

            var document = entity.Document;
            await documentMigrationPatchProvider.ApplyPatches(document, dataDTO, documentTransaction);

            return entity;
        }

        /// <summary>
        /// The prefix keeps these entries apart from other keys in the shared IMemoryCache.
        /// </summary>
        private static string GetCacheKey(Guid documentId)
        {
            return $"DocumentCache_{documentId}";
        }

        /// <summary>
        /// Each call creates its own scope, and the data service it resolves is disposed with that
        /// scope when the awaited load has finished.
        /// </summary>
        private async Task<DocumentDetailsDataDTO> Load(Guid documentId)
        {
            using var scope = scopeFactory.CreateScope();
            var service = scope.ServiceProvider.GetRequiredService<IDocumentDataService>();
            return await service.GetDetails(documentId);
        }
    }
}
