namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Marks profile feed items as read.
/// </summary>
public class MarkProfileHistoryItemsAsReadChange : IChange
{
    public List<Guid> UnreadProfileHistoryItemsIds { get; set; } = new();
}
