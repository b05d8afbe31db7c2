/*
 * Builds a page of the user's profile history. Stored history items are fetched in batches for the
 * real employee, and each item is expanded by its type into zero or more view items. Batches keep
 * loading until the requested count is reached or storage runs out. When mapping a batch throws,
 * the documents referenced by that batch are checked, the items of documents that fail to load are
 * logged and excluded, and the batch is rebuilt from raw data. Skip on the request is advanced in
 * place as batches are read.
 */
using Demands.Application.View.DTO;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.User;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions.DTOConverterExtensions;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.NoteStickers;
using Demands.Services.Search;
using Microsoft.Extensions.Logging;

namespace Demands.Application.View.QueryHandlers.Users
{
    public class GetProfileHistoryQueryViewHandler:QueryHandler<GetProfileHistoryQueryViewDTO>
    {
        /// <summary>
        /// Materialized once, so every history item is offered to the same factories in the same
        /// order.
        /// </summary>
        private readonly IReadOnlyList<INoteStickerFactory> _noteStickerFactories;
        private IDocumentService _documentService;
        private IUserService _userService;
        private ILogger<GetProfileHistoryQueryViewHandler> _logger;

        public GetProfileHistoryQueryViewHandler(IDocumentService documentService, 
            IUserService userService, 
            IEnumerable<INoteStickerFactory> noteStickerFactories, 
            ILogger<GetProfileHistoryQueryViewHandler> logger)
        {
            _documentService = documentService;
            _userService = userService;
            _logger = logger;
            _noteStickerFactories = noteStickerFactories.ToList();
        }

        public override async Task<object> ExecuteAsync(GetProfileHistoryQueryViewDTO request, CancellationToken ct)
        {
            var receiverEmployeeId = _userService.User.RealEmployeeId;

            // Defaults are 20 items starting at offset 0. Each storage batch asks for twice the
            // requested count, for example batches of 40 for a Count of 20.
            request.Count ??= 20;
            var loadCount = request.Count.Value * 2;
            request.Skip ??= 0;
            // Only the unread tab id restricts the search to unread items. Any other tab id
            // searches all items.
            var unreadOnly = request.TabId == WellKnownSection.ProfileHistory.UnreadHistoryTabId;

            var profileHistoryItems = new List<ProfileHistoryItemViewDTO>();

            await SearchHistoryItems(request, ct, receiverEmployeeId, unreadOnly, loadCount, profileHistoryItems);

            // Aggregation can produce more items than requested, so the result is cut to exactly
            // Count and the surplus is discarded.
            return profileHistoryItems.Take(request.Count.Value).ToList();
        }

        public GetProfileHistoryQueryViewDTO GetDraft(Guid profileId)
        {
            return new GetProfileHistoryQueryViewDTO()
            {
                ProfileId = profileId
            };
        }
        
        

        /// <summary>
        /// Example with Count 20: the first batch of 40 stored items expands to 15 view items. That
        /// is under 20 and the batch was full, so a second batch is read at Skip 40. If that batch
        /// returns only 12 items, the loop stops however many have been collected.
        /// </summary>
        private async Task SearchHistoryItems(GetProfileHistoryQueryViewDTO request, CancellationToken ct, Guid receiverEmployeeId,
            bool unreadOnly, int loadCount, List<ProfileHistoryItemViewDTO> profileHistoryItems)
        {
            List<ProfileHistoryItem> foundHistoryItems;

            do
            {
                try
                {
                    foundHistoryItems = await ProfileHistoryStorage.Search(receiverEmployeeId, unreadOnly, request.Skip!.Value, loadCount, ct);
                }
                catch (Exception exception)
                {
                    // After a mapping failure the same batch is read again as raw data. Items
                    // whose documents failed to load are skipped, and the rest are converted one
                    // by one with FromDataDTO.
                    var corruptedHistoryItems = await PatchDocuments(request.Skip, ct, receiverEmployeeId, unreadOnly, loadCount);

                    _logger.LogWarning(exception, "Can't map history items with ids: {Items}",
                        string.Join(',', corruptedHistoryItems));

                    var foundHistoryItemsData = await ProfileHistoryStorage.SearchData(receiverEmployeeId, unreadOnly, request.Skip!.Value, loadCount, ct);

                    foundHistoryItems = foundHistoryItemsData
                        .Where(x => !corruptedHistoryItems.Contains(x.Id))
                        .Select(x=>x.FromDataDTO())
                        .ToList();
                }

                // Skip moves by the batch size, not by the number of items returned or kept.
                request.Skip += loadCount;

                var historyItems = foundHistoryItems.SelectMany(GetAggregatedHistoryItems);

                profileHistoryItems.AddRange(historyItems);
            }
            while (profileHistoryItems.Count < request.Count!.Value && foundHistoryItems.Count == loadCount);
        }

        /// <summary>
        /// Loads the raw batch and requests the details of each distinct referenced document,
        /// bypassing the cache. When a document throws, the error is logged and the ids of all
        /// history items pointing at that document are returned. A null skip is read as 0.
        /// </summary>
        private async Task<List<Guid>> PatchDocuments(int? skip, CancellationToken ct, Guid receiverEmployeeId, bool unreadOnly,
            int loadCount)
        {
            var dataItems = await ProfileHistoryStorage.SearchData(receiverEmployeeId, unreadOnly, skip.GetValueOrDefault(), loadCount, ct);

            var documentIds = dataItems.Select(x => x.DocumentId).Distinct().ToList();

            var corruptedHistoryItems = new List<Guid>();

            foreach (var documentId in documentIds)
            {
                try
                {
                    await _documentService.GetDetailsBypassCache(documentId);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error while patching document {DocumentId}", documentId);

                    var corruptedHistoryItemsLocal = dataItems.Where(x => x.DocumentId == documentId).Select(x => x.Id)
                        .ToList();
                    corruptedHistoryItems.AddRange(corruptedHistoryItemsLocal);
                }    
            }

            return corruptedHistoryItems;
        }

        private List<ProfileHistoryItemViewDTO> GetAggregatedHistoryItems(ProfileHistoryItem historyItem)
        {
            var result = new List<ProfileHistoryItemViewDTO>();

            // Discussion messages and multicast announcements have their own rules. Every other
            // type goes through the general sticker factories.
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

        private void ProcessDefaultType(ProfileHistoryItem historyItem, List<ProfileHistoryItemViewDTO> result)
        {
            // One view item is added for each factory that accepts the history item. An item that
            // no factory accepts contributes nothing, and an item accepted by two factories
            // appears twice.
            foreach (var stickerFactory in _noteStickerFactories)
            {
                if (!stickerFactory.CanCreateNoteSticker(historyItem))
                {
                    continue;
                }

                var stickerText = stickerFactory.CreateNoteStickerText(historyItem);
                var noteSticker = historyItem.ToViewDTO();
                // Leading and trailing dots are trimmed from the sticker text before it becomes
                // the title.
                noteSticker.Title = stickerText.Trim('.');
                result.Add(noteSticker);
            }
        }

        private static void ProcessMulticastAnnouncementType(ProfileHistoryItem historyItem,
            List<ProfileHistoryItemViewDTO> result)
        {
            var noteSticker = historyItem.ToViewDTO();
            // An announcement always yields exactly one item with a fixed title, and no factory is
            // consulted.
            noteSticker.Title = "Рассылка объявления";
            result.Add(noteSticker);
        }

        private void ProcessSendDiscussionMessageType(ProfileHistoryItem historyItem, List<ProfileHistoryItemViewDTO> result)
        {
            foreach (var stickerFactory in _noteStickerFactories)
            {
                // Same as the default path, but the factories are asked through
                // CanCreateDiscussionNoteSticker instead.
                if (!stickerFactory.CanCreateDiscussionNoteSticker(historyItem))
                {
                    continue;
                }

                var stickerText = stickerFactory.CreateNoteStickerText(historyItem);
                var noteSticker = historyItem.ToViewDTO();
                noteSticker.Title = stickerText.Trim('.');
                result.Add(noteSticker);
            }
        }
    }
}
