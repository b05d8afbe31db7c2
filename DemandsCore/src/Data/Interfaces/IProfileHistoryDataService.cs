using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces;

public interface IProfileHistoryDataService
{
    /// <summary>The feed of the employee, newest first, paged by skip and count.</summary>
    Task<List<ProfileHistoryItemDataDTO>> Search(Guid employeeId, bool unreadOnly, int? skip = null, int? count = null, CancellationToken ct = default);
    /// <summary>Ids of the unread feed items of the employee, of one document when given.</summary>
    Task<List<Guid>> GetUnreadIds(Guid receiverEmployeeId, Guid? documentId = null);
}
