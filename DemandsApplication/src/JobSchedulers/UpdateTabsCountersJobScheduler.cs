/*
 * Keeps the cached counters of attention tabs in step with document changes and then pushes the
 * changed counts out. Each job is routed by which of its before/after fields are set. A new
 * document only adds its id. Document, tag and discussion changes are each turned into a full
 * before and after pair of document details and go through one shared diff routine. Every path
 * edits tab lists through the section cache, collects the new counts per profile in a map, waits
 * for all cache edits, then schedules the push as a separate high-priority job.
 */
using Demands.Services.Jobs;
using Demands.Services.Profiles;
using Demands.Services.Search;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Solo.Toolbox.Extensions;
using Demands.Core.Data;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Model.Discussion;
using TaskEx = Demands.Common.TaskEx;

namespace Demands.Application.JobSchedulers {
    /// <summary>
    /// Job scheduler for tab counter jobs. Its public Execute overloads and the push method run as
    /// job bodies, and the push is queued through JobStorage.
    /// </summary>
    public class UpdateTabsCountersJobScheduler : JobScheduler<UpdateTabsCountersJob> {

        private readonly ILogger<UpdateTabsCountersJobScheduler> logger;
        private readonly IDocumentService documentService;
        private readonly ISearchEngine searchEngine;
        private readonly IDocumentMembershipService documentMembership;
        /// <summary>
        /// Holds each profile's sections. Update takes a profile and a callback that edits that
        /// profile's tabs in place, and returns a task.
        /// </summary>
        private readonly SectionCache sectionCache;
        private readonly IBroadcaster broadcaster;

        public UpdateTabsCountersJobScheduler(ILogger<UpdateTabsCountersJobScheduler> logger,
                                              IDocumentService documentService,
                                              ISearchEngine searchEngine,
                                              IDocumentMembershipService documentMembership,
                                              SectionCache sectionCache,
                                              IBroadcaster broadcaster) {
            this.logger = logger;
            this.documentService = documentService;
            this.searchEngine = searchEngine;
            this.documentMembership = documentMembership;
            this.sectionCache = sectionCache;
            this.broadcaster = broadcaster;
        }

        /// <summary>
        /// Jobs run one after another. One job can trigger several branches if it carries more than
        /// one payload. Each diff branch runs only when both its before and its after values are
        /// non-null.
        /// </summary>
        protected override async Task ScheduleAsync(IEnumerable<UpdateTabsCountersJob> jobs) {
            foreach(UpdateTabsCountersJob job in jobs) {
                if(job.NewDocument != null) {
                    await ExecuteUpdateTabsCountersJob(job.NewDocument);
                }
                if(job.BeforeUpdateDocument != null && job.AfterUpdateDocument != null) {
                    await ExecuteUpdateTabsCountersJob(job.DocumentId, job.BeforeUpdateDocument, job.AfterUpdateDocument);
                }
                if(job.BeforeUpdateTags != null && job.AfterUpdateTags != null) {
                    await ExecuteUpdateTabsCountersJob(job.DocumentId, (IEnumerable<TagDataDTO>)job.BeforeUpdateTags, (IEnumerable<TagDataDTO>)job.AfterUpdateTags);
                }
                if(job.BeforeUpdateDiscussion != null && job.AfterUpdateDiscussion != null) {
                    await ExecuteUpdateTabsCountersJob(job.DocumentId, (IEnumerable<DiscussionMessageInfoDataDTO>)job.BeforeUpdateDiscussion, (IEnumerable<DiscussionMessageInfoDataDTO>)job.AfterUpdateDiscussion);
                }
            }
        }

        /// <summary>
        /// A new document can only add attention, never remove it, so this path has no before state
        /// and only adds the id.
        /// </summary>
        public async Task ExecuteUpdateTabsCountersJob(DocumentDataDTO newDocument) {
            // The checks run against empty discussion and tag lists, so tokens that need tags or
            // messages will not match here.
            DocumentDetails documentDetails = new DocumentDetailsDataDTO(newDocument) {
                Discussion = new List<DiscussionMessageInfoDataDTO>(),
                Tags = new List<TagDataDTO>()
            }.FromDataDTO();

            List<AggregatedProfile> documentScopeProfiles = GetDocumentScopeProfiles(documentDetails);

            List<Task> tasksToWhenAll = new List<Task>();

            Dictionary<Guid, TabCounterChangedViewDTO> counterChangedMap = new Dictionary<Guid, TabCounterChangedViewDTO>();

            foreach(AggregatedProfile profile in documentScopeProfiles) {
                // The holders set is passed to every search check for this profile, so the result
                // depends on who the profile stands for as well as on the tab tokens.
                HashSet<Guid> holders = profile.GetHolders();

                tasksToWhenAll.Add(sectionCache.Update(profile, sections => {
                    // Only attention tabs with the Real counter strategy keep explicit id lists;
                    // all other tabs are left untouched.
                    foreach(TabDataDTO tab in sections.SelectMany(x => x.Tabs).Where(x => x.Content == TabContent.Attention).Where(x => x.CounterStrategy == TabCounterStrategy.Real)) {
                        if(searchEngine.Check(documentDetails, tab.Tokens, holders)) {
                            tab.AttentionItemIds.Add(newDocument.Id);
                            logger.LogDebug("Tab {@TabName} counter incremented for employee with id {@EmployeeId} while handling document with id {@DocumentId}",
                                tab.Name, profile.MainProfile.RealEmployee.Id, newDocument.Id);
                            // Creates one change view per profile and records the tab's count
                            // after the edit. For example, a tab holding 3 ids that gains this
                            // document records 4. A later write for the same tab overwrites the
                            // earlier one.
                            counterChangedMap.GetOrAdd(profile.Id, profileId => new TabCounterChangedViewDTO(profile)).TabCounters[tab.Id] = tab.AttentionItemIds.Count;
                        }
                    }
                }));
            }

            // All cache edits must finish before the map is handed off; otherwise the push could
            // send a partial set of counters.
            await TaskEx.WhenAll(tasksToWhenAll);

            // On this path the push job is scheduled even when the map is empty.
            JobStorage.ScheduleHighPriorityJob(() => ExecutePushCounters(counterChangedMap));
        }

        /// <summary>
        /// Only the document fields differ between the two sides. Tags and discussion come from the
        /// stored state and are the same object on both sides, so only field changes can move a
        /// document in or out of a tab.
        /// </summary>
        public async Task ExecuteUpdateTabsCountersJob(Guid documentId, DocumentDataDTO beforeUpdate, DocumentDataDTO afterUpdate) {
            DocumentDetails beforeUpdateDetails = new DocumentDetails(beforeUpdate.FromDataDTO());
            DocumentDetails afterUpdateDetails = new DocumentDetails(afterUpdate.FromDataDTO());

            beforeUpdateDetails.Tags = afterUpdateDetails.Tags = await documentService.GetTags(documentId);
            beforeUpdateDetails.Discussion = afterUpdateDetails.Discussion = await documentService.GetDiscussion(documentId);

            await ExecuteUpdateTabsCountersJob(beforeUpdateDetails, afterUpdateDetails);
        }

        public async Task ExecuteUpdateTabsCountersJob(Guid documentId, IEnumerable<TagDataDTO> beforeUpdate, IEnumerable<TagDataDTO> afterUpdate) {
            // The current stored details supply the document and discussion. The tags are replaced
            // with the caller's before and after lists, so the diff isolates the tag change.
            DocumentDetailsDataDTO currentState = (await documentService.GetDetails(documentId)).ToDataDTO();
            DocumentDetailsDataDTO beforeUpdateDataDTO = new DocumentDetailsDataDTO(currentState.Document) {
                Discussion = currentState.Discussion.ToList(),
                Tags = beforeUpdate.ToList()
            };
            DocumentDetailsDataDTO afterUpdateDataDTO = new DocumentDetailsDataDTO(currentState.Document) {
                Discussion = currentState.Discussion.ToList(),
                Tags = afterUpdate.ToList()
            };

            await ExecuteUpdateTabsCountersJob(beforeUpdateDataDTO.FromDataDTO(), afterUpdateDataDTO.FromDataDTO());
        }

        public async Task ExecuteUpdateTabsCountersJob(Guid documentId, IEnumerable<DiscussionMessageInfoDataDTO> beforeUpdate, IEnumerable<DiscussionMessageInfoDataDTO> afterUpdate) {
            // Mirrors the tag overload: stored document and tags, with the discussion swapped for
            // the caller's before and after lists.
            DocumentDetailsDataDTO currentState = (await documentService.GetDetails(documentId)).ToDataDTO();

            DocumentDetailsDataDTO beforeUpdateDataDTO = new DocumentDetailsDataDTO(currentState.Document) {
                Discussion = beforeUpdate.ToList(),
                Tags = currentState.Tags.ToList()
            };
            DocumentDetailsDataDTO afterUpdateDataDTO = new DocumentDetailsDataDTO(currentState.Document) {
                Discussion = afterUpdate.ToList(),
                Tags = currentState.Tags.ToList()
            };

            await ExecuteUpdateTabsCountersJob(beforeUpdateDataDTO.FromDataDTO(), afterUpdateDataDTO.FromDataDTO());
        }

        /// <summary>
        /// Compares scope and search results before and after the change. Profiles that leave scope
        /// lose the id. Profiles in scope afterwards gain or lose it only where the check result
        /// flips.
        /// </summary>
        private async Task ExecuteUpdateTabsCountersJob(DocumentDetails beforeUpdate, DocumentDetails afterUpdate) {
            List<AggregatedProfile> beforeUpdateDocumentScopeProfiles = GetDocumentScopeProfiles(beforeUpdate);
            List<AggregatedProfile> afterUpdateDocumentScopeProfiles = GetDocumentScopeProfiles(afterUpdate);
            Dictionary<Guid, TabCounterChangedViewDTO> counterChangedMap = new Dictionary<Guid, TabCounterChangedViewDTO>();
            List<Task> tasksToWhenAll = new List<Task>();

            // Profiles in scope before but not after can no longer see the document. The id is
            // removed only from tabs whose before check matched, since only those could hold it.
            foreach(AggregatedProfile profile in beforeUpdateDocumentScopeProfiles.Except(afterUpdateDocumentScopeProfiles)) {
                HashSet<Guid> holders = profile.GetHolders();

                tasksToWhenAll.Add(sectionCache.Update(profile, sections => {
                    foreach(TabDataDTO tab in sections.SelectMany(x => x.Tabs).Where(x => x.Content == TabContent.Attention).Where(x => x.CounterStrategy == TabCounterStrategy.Real)) {
                        if(searchEngine.Check(beforeUpdate, tab.Tokens, holders)) {
                            tab.AttentionItemIds.Remove(beforeUpdate.Document.Id);
                            logger.LogDebug("Tab {@TabName} counter decremented for employee with id {@EmployeeId} while handling document with id {@DocumentId}",
                                tab.Name, profile.MainProfile.RealEmployee.Id, beforeUpdate.Document.Id);
                            // Same per-profile change map as the add path; the stored count is the
                            // list size after the removal.
                            counterChangedMap.GetOrAdd(profile.Id, profileId => new TabCounterChangedViewDTO(profile)).TabCounters[tab.Id] = tab.AttentionItemIds.Count;
                        }
                    }
                }));
            }

            // This covers every profile in scope after the update, including ones newly added, for
            // which the before check is taken as false because their cache never held the id.
            foreach(AggregatedProfile profile in afterUpdateDocumentScopeProfiles) {
                HashSet<Guid> holders = profile.GetHolders();

                tasksToWhenAll.Add(sectionCache.Update(profile, sections => {
                    foreach(TabDataDTO tab in sections.SelectMany(x => x.Tabs).Where(x => x.Content == TabContent.Attention).Where(x => x.CounterStrategy == TabCounterStrategy.Real)) {
                        // The before check is skipped when the profile was not in scope before,
                        // which also saves a search call.
                        var attentionCheckResult = beforeUpdateDocumentScopeProfiles.Contains(profile) && searchEngine.Check(beforeUpdate, tab.Tokens, holders);
                        var afterUpdateCheckResult = searchEngine.Check(afterUpdate, tab.Tokens, holders);
                        // An unchanged result means the tab's list is already correct. For
                        // example, true before and true after changes nothing, while true before
                        // and false after reaches the removal branch.
                        if(attentionCheckResult == afterUpdateCheckResult) {
                            continue;
                        }
                        if(afterUpdateCheckResult) {
                            // The id comes from the before details; both sides wrap the same
                            // document, so it is the same id.
                            tab.AttentionItemIds.Add(beforeUpdate.Document.Id);
                            logger.LogDebug("Tab {@TabName} counter incremented for employee with id {@EmployeeId} while handling document with id {@DocumentId}",
                                tab.Name, profile.MainProfile.RealEmployee.Id, beforeUpdate.Document.Id);
                            counterChangedMap.GetOrAdd(profile.Id, profileId => new TabCounterChangedViewDTO(profile)).TabCounters[tab.Id] = tab.AttentionItemIds.Count;
                        }
                        else {
                            tab.AttentionItemIds.Remove(beforeUpdate.Document.Id);
                            logger.LogDebug("Tab {@TabName} counter decremented for employee with id {@EmployeeId} while handling document with id {@DocumentId}",
                                tab.Name, profile.MainProfile.RealEmployee.Id, beforeUpdate.Document.Id);
                            counterChangedMap.GetOrAdd(profile.Id, profileId => new TabCounterChangedViewDTO(profile)).TabCounters[tab.Id] = tab.AttentionItemIds.Count;
                        }
                    }
                }));
            }

            await TaskEx.WhenAll(tasksToWhenAll);

            // Unlike the add path, the push is queued only when at least one counter changed.
            if(counterChangedMap.Any()) {
                JobStorage.ScheduleHighPriorityJob(() => ExecutePushCounters(counterChangedMap));
            }
        }

        /// <summary>
        /// Sends one message per changed profile, all in parallel, and completes when every send
        /// has finished.
        /// </summary>
        public async Task ExecutePushCounters(Dictionary<Guid, TabCounterChangedViewDTO> counterChangedMap) {
            await TaskEx.WhenAll(counterChangedMap.Select(x => broadcaster.Send(x.Value)));
        }

        /// <summary>
        /// Expands each scope member into all profiles aggregated with its appointment and removes
        /// duplicates, so each profile's cache is edited at most once per pass.
        /// </summary>
        private List<AggregatedProfile> GetDocumentScopeProfiles(DocumentDetails details) {
            var result = documentMembership.GetDocumentScope(details.Document)
                .SelectMany(p => p.Appointment.AggregatedWith())
                 .Distinct()
                 .ToList();
            return result;
        }
    }
}
