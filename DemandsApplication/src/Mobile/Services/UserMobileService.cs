/*
 * Handles the mobile client's user operations. It builds the current user's profile and section
 * DTO, pages through profile history, marks history as read, and dispatches query and command DTOs
 * to handlers resolved by name. The current user is read through a service-located IUserService on
 * every access. History paging reads twice the requested count from storage per round. If mapping
 * fails, it re-reads the raw rows, reloads each referenced document and drops the rows whose
 * document fails to load. Requests are checked against one of the caller's profiles and then
 * wrapped by every resolved pipeline, so the last pipeline listed runs outermost.
 */
using AutoMapper;
using System;
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Common;
using Demands.Core;
using Demands.Mobile.DTO.Employee;
using Demands.Services;
using Solo.Plugin;
using Demands.Services.Exceptions;
using Demands.Request;
using System.Collections.Generic;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.Queries;
using Demands.Mobile.DTO.User;
using Demands.Services.NoteStickers;
using Demands.Services.Public;
using Demands.Services.Search;
using Demands.Services.Utils;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Demands.Application.Mobile.Services
{
    public class UserMobileService : BaseService
    {
        private IDocumentService _documentService;
        private IRequestResolver _requestResolver;
        private IServiceProvider _serviceProvider;
        private RequestPipelineResolver _pipelineResolver;
        private ICounterUpdateService _counterUpdateService;
        private ILogger<UserMobileService> _logger;
        /// <summary>
        /// Materialized once in the constructor, so every history item walks the same fixed list of
        /// factories in the same order.
        /// </summary>
        private readonly IReadOnlyList<INoteStickerFactory> _noteStickerFactories;

        public UserMobileService(
            IDocumentService documentService,
            IRequestResolver requestResolver,
            IServiceProvider serviceProvider,
            RequestPipelineResolver pipelineResolver,
            IEnumerable<INoteStickerFactory> noteStickerFactories,
            ICounterUpdateService counterUpdateService,
            ILogger<UserMobileService> logger)
        {
            _documentService = documentService;
            _requestResolver = requestResolver;
            _serviceProvider = serviceProvider;
            _pipelineResolver = pipelineResolver;
            _counterUpdateService = counterUpdateService;
            _logger = logger;
            _noteStickerFactories = noteStickerFactories.ToList();
        }

        /// <summary>
        /// Re-evaluated on each property access, so each use below goes through GetInstance again
        /// instead of holding a reference.
        /// </summary>
        private IUserService UserService => Core.Service<IUserService>.GetInstance();

        /// <summary>
        /// Impersonator is checked first, so a user with both roles gets "full". A user with
        /// neither role gets null.
        /// </summary>
        public string GetImpersonationMode()
        {
            if (UserService.Roles.Contains("Impersonator"))
                return "full";
            if (UserService.Roles.Contains("ReadOnlyImpersonator"))
                return "readonly";
            return null;
        }

        public async Task<UserMobileDTO> Get(System.Threading.CancellationToken ct)
        {
            var dto = UserService.User.ToMobileDTO();
            var aggregatedProfiles = Demands.Services.Profiles.Profiles.AggregatedFor(UserService.User);

            // Every aggregated profile in the DTO needs exactly one matching aggregated profile by
            // Id; Single throws when there is none or more than one.
            foreach (var aggregatedProfileDTO in dto.AggregatedProfiles)
            {
                var aggregatedProfile = aggregatedProfiles.Single(x => aggregatedProfileDTO.Id == x.Id);
                var sections = await Core.Service<SectionCache>.GetInstance().Get(aggregatedProfile, ct);
                // The landing section is always the profile history section, whatever sections the
                // cache returns.
                aggregatedProfileDTO.LandingSectionId = WellKnownSection.ProfileHistory.Id;
                aggregatedProfileDTO.Sections = sections
                    .Select(x => new SectionMobileDTO
                    {
                        Id = x.Id,
                        Name = x.Name,
                        Tabs = x.Tabs.Select(t => new TabMobileDTO { Id = t.Id, Name = t.Name, Counter = t.AttentionItemIds.Count }).ToList(),
                        PrimaryCounterTabsIds = x.PrimaryCounterTabs.Select(t => t.Id).ToList(),
                        SecondaryCounterTabsIds = x.SecondaryCounterTabs.Select(t => t.Id).ToList()
                    })
                    .ToList();
            }

            return dto;
        }

        public async Task<List<ProfileHistoryItemMobileDTO>> GetHistory(Guid tabId, int? skip, int? count, System.Threading.CancellationToken ct)
        {
            var receiverEmployeeId = UserService.User.RealEmployeeId;
            // Defaults are 20 items from offset 0. Storage is read in pages of twice the count,
            // because one stored item can produce zero or several DTOs.
            count ??= 20;
            var loadCount = count.Value * 2;
            skip ??= 0;
            // Only the unread-history tab limits the search to unread items. Any other tab id
            // returns all history.
            var unreadOnly = WellKnownSection.ProfileHistory.UnreadHistoryTabId == tabId;

            var profileHistoryItems = new List<ProfileHistoryItemMobileDTO>();
            await SearchHistoryItems(tabId, skip, count, ct, receiverEmployeeId, unreadOnly, loadCount, profileHistoryItems);

            // Take trims the overshoot, because the last page can add more DTOs than were asked
            // for.
            return profileHistoryItems.Take(count.Value).ToList();
        }

        private async Task SearchHistoryItems(Guid tabId, int? skip, int? count, System.Threading.CancellationToken ct, Guid receiverEmployeeId, bool unreadOnly, int loadCount,
            List<ProfileHistoryItemMobileDTO> profileHistoryItems)
        {
            List<ProfileHistoryItem> foundHistoryItems;

            // Reads pages until enough DTOs are collected or a page comes back short. Example:
            // count 20 gives loadCount 40. A full first page of 40 items that yields 12 DTOs moves
            // skip to 40 and reads again. A page of 25 items stops the loop whatever was
            // collected.
            do
            {
                try
                {
                    foundHistoryItems = await ProfileHistoryStorage.Search(receiverEmployeeId, unreadOnly, skip.Value, loadCount, ct);
                }
                catch (Exception e)
                {
                    var corruptedHistoryItems = await PatchDocuments(skip, ct, receiverEmployeeId, unreadOnly, loadCount);

                    _logger.LogWarning(e, "Can't map history items with ids: {Items}",
                        string.Join(',', corruptedHistoryItems));

                    var dataItems = await ProfileHistoryStorage.SearchData(receiverEmployeeId, unreadOnly, skip.Value, loadCount, ct);
                    foundHistoryItems = dataItems.Where(x => !corruptedHistoryItems.Contains(x.Id)).Select(x => x.FromDataDTO()).ToList();
                }

                // Skip counts stored items, not produced DTOs, so it advances by the full page
                // size even in the fallback, where rows were dropped.
                skip += loadCount;
                var aggregatedHistoryItems = foundHistoryItems.SelectMany(x => GetAggregatedHistoryItems(x));

                profileHistoryItems.AddRange(aggregatedHistoryItems);
            } while (profileHistoryItems.Count < count.Value && foundHistoryItems.Count == loadCount);
        }

        //возвращает список не удалось ли найти хотя бы один документ. Добавленно для того, чтобы показать ошибку
        //только для тех документов, которые не удалось найти в базе, иначе показывается ошибка и для тех записей
        //к которым получается доступ, несмотря на то, что документы не удалось найти.
        private async Task<List<Guid>> PatchDocuments(int? skip, System.Threading.CancellationToken ct, Guid receiverEmployeeId, bool unreadOnly, int loadCount)
        {
            var dataItems = await ProfileHistoryStorage.SearchData(receiverEmployeeId, unreadOnly, skip.Value, loadCount, ct);

            // Distinct makes each document load once even when several history rows point at it.
            var documentIds = dataItems.Select(x => x.DocumentId).Distinct().ToList();
            var corruptedHistoryItems = new List<Guid>();

            foreach (var documentId in documentIds)
            {
                try
                {
                    // The returned details are not used; only whether this call throws decides
                    // which rows count as corrupted.
                    await _documentService.GetDetailsBypassCache(documentId);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error while patching document {DocumentId}", documentId);
                    // Every row of a failing document on this page is marked, not just the first
                    // one.
                    var itemIds = dataItems.Where(x => x.DocumentId == documentId).Select(x => x.Id).ToList();
                    corruptedHistoryItems.AddRange(itemIds);
                }
            }

            return corruptedHistoryItems;
        }

        /// <summary>
        /// Dispatches on the item's Type string. Depending on the factories, the result can hold
        /// zero, one or several DTOs for a single history item.
        /// </summary>
        private List<ProfileHistoryItemMobileDTO> GetAggregatedHistoryItems(ProfileHistoryItem historyItem)
        {
            List<ProfileHistoryItemMobileDTO> result = new();
            switch (historyItem.Type)
            {
                case "SendDiscussionMessage":
                    ProcessSendDiscussionMessageType(historyItem, result);
                    break;
                case "MulticastAnnouncement":
                    ProcessMulticastAnnouncementType(historyItem, result);
                    break;
                default:
                    ProcessDefaultType(historyItem, result);
                    break;
            }
            return result;
        }

        private void ProcessDefaultType(ProfileHistoryItem historyItem, List<ProfileHistoryItemMobileDTO> result)
        {
            // Each factory that accepts the item adds its own DTO. An item no factory accepts
            // disappears from the history, and one accepted by two factories appears twice.
            foreach (var noteStickerFactory in _noteStickerFactories)
            {
                if (noteStickerFactory.CanCreateNoteSticker(historyItem))
                {
                    var title = noteStickerFactory.CreateNoteStickerText(historyItem);
                    var itemMobileDTO = historyItem.ToMobileDTO();
                    // Trim removes periods from both ends of the factory text.
                    itemMobileDTO.Title = title.Trim('.');
                    result.Add(itemMobileDTO);
                }
            }
        }

        private static void ProcessMulticastAnnouncementType(ProfileHistoryItem historyItem, List<ProfileHistoryItemMobileDTO> result)
        {
            var itemMobileDTO = historyItem.ToMobileDTO();
            // Announcements skip the factories and always get exactly one DTO with this fixed
            // title.
            itemMobileDTO.Title = "Рассылка объявления";
            result.Add(itemMobileDTO);
        }

        private void ProcessSendDiscussionMessageType(ProfileHistoryItem historyItem,
            List<ProfileHistoryItemMobileDTO> result)
        {
            foreach (var noteStickerFactory in _noteStickerFactories)
            {
                // Same as the default path but gated by the discussion-specific check, so
                // factories can treat discussion messages differently.
                if (noteStickerFactory.CanCreateDiscussionNoteSticker(historyItem))
                {
                    var title = noteStickerFactory.CreateNoteStickerText(historyItem);
                    var itemMobileDTO = historyItem.ToMobileDTO();
                    itemMobileDTO.Title = title.Trim('.');
                    result.Add(itemMobileDTO);
                }
            }
        }

        public async Task<object> MarkHistoryAsRead(System.Threading.CancellationToken ct)
        {
            var unreadIds = await ProfileHistoryStorage.GetUnreadIds(UserService.User.RealEmployeeId);
            ProfileHistoryStorage.MarkAsRead(unreadIds);
            // The counter service receives the same id list that was just marked, with the real
            // employee rather than the user's own record.
            _counterUpdateService.OnReadProfileHistoryItems(UserService.User.RealEmployee, unreadIds);
            return null;
        }

        public async Task<object> ExecuteQuery(QueryMobileDTO dto, System.Threading.CancellationToken ct)
        {
            // Queries and commands share one dispatch path; only the DTO type differs.
            return await ExecuteRequest(dto, ct);
        }

        public async Task<object> ExecuteCommand(CommandMobileDTO dto, System.Threading.CancellationToken ct)
        {
            return await ExecuteRequest(dto, ct);
        }

        private async Task<object> ExecuteRequest(IRequestDTO dto, System.Threading.CancellationToken ct)
        {
            // An unknown request name fails with InvalidOperationException before any profile
            // check.
            var handlerType = _requestResolver.GetHandlerType(dto.RequestName);
            if (handlerType == null)
            {
                throw new InvalidOperationException("Unable to resolve request " + dto.RequestName);
            }

            var handler = (IRequestHandler)_serviceProvider.GetService(handlerType);
            // The profile must be one of the caller's aggregated profiles. SingleOrDefault also
            // throws if the Id appears more than once.
            var profile = User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == dto.ProfileId);
            if (profile == null)
            {
                throw new ValidationException();
            }

            // A missing profile and a handler that refuses the profile both raise the same bare
            // ValidationException, so callers cannot tell them apart.
            if (!handler.CanExecute(profile))
            {
                throw new ValidationException();
            }

            // The handler call is deferred so that pipelines can run code before and after it, or
            // never call it.
            RequestHandlerDelegate<object> handlerDelegate = () => (Task<object>)handler.ExecuteAsync(dto, ct);

            foreach (var pipeline in _pipelineResolver.Get(dto).Select(x => _serviceProvider.GetRequiredService(x)).Cast<IRequestPipeline>())
            {
                // Copying into next makes each lambda capture the previous delegate. Capturing
                // handlerDelegate itself would make the lambda call itself forever. With pipelines
                // A then B, the chain becomes B(A(handler)).
                var next = handlerDelegate;
                handlerDelegate = () => (Task<object>)pipeline.HandleAsync(dto, next, ct);
            }

            // Invoking the outermost delegate runs the pipelines from last to first, then the
            // handler.
            return await handlerDelegate();
        }
    }
}
