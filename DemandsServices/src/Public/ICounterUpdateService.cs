using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services.Public;

/// <summary>
/// Queues the recount of tab counters (and the exchange events) for changes to documents, their
/// tags and discussions, and to the profile history.
/// </summary>
public interface ICounterUpdateService
{
    void OnBeforeUpdateDocument(DocumentDataDTO document);

    void OnNewDocument(DocumentDataDTO document);

    void OnAfterUpdateDocument(DocumentDataDTO document);

    void OnNewProfileHistoryItem(ProfileHistoryItem historyItem);

    void OnReadProfileHistoryItems(Employee receiverEmployee, IEnumerable<Guid> itemIds);
}
