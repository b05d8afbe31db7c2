using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;

namespace Demands.Core.Data.API;

/// <summary>Reads the profile feeds and queues their changes.</summary>
public static class ProfileHistoryStorage
{
    private static IProfileHistoryDataService DataService => Service<IProfileHistoryDataService>.GetInstance();

    /// <summary>A page of the employee feed, newest first.</summary>
    public static async Task<List<ProfileHistoryItem>> Search(Guid receiverEmployeeId, bool unreadOnly, int skip, int count,
        CancellationToken ct = default)
        => (await SearchData(receiverEmployeeId, unreadOnly, skip, count, ct)).Select(x => x.FromDataDTO()).ToList();

    /// <summary>The same page in its data form, for callers that convert the items themselves.</summary>
    public static Task<List<ProfileHistoryItemDataDTO>> SearchData(Guid receiverEmployeeId, bool unreadOnly, int skip, int count,
        CancellationToken ct = default)
        => DataService.Search(receiverEmployeeId, unreadOnly, skip, count, ct);

    public static Task<List<Guid>> GetUnreadIds(Guid receiverEmployeeId)
        => DataService.GetUnreadIds(receiverEmployeeId);

    public static Task<List<Guid>> GetUnreadIdsByDocument(Guid receiverEmployeeId, Guid documentId)
        => DataService.GetUnreadIds(receiverEmployeeId, documentId);

    /// <summary>Queues marking the items as read; nothing is queued for no items.</summary>
    public static void MarkAsRead(IEnumerable<Guid> profileHistoryItemsIds)
    {
        var ids = profileHistoryItemsIds?.Distinct().ToList() ?? new List<Guid>();
        if (ids.Count == 0)
            return;

        ChangeStorage.Add(new MarkProfileHistoryItemsAsReadChange { UnreadProfileHistoryItemsIds = ids });
    }

    public static void Create(ProfileHistoryItem item)
    {
        ArgumentNullException.ThrowIfNull(item);
        ChangeStorage.Create(item.ToDataDTO());
    }
}
