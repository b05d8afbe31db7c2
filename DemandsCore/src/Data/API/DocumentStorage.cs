using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.API;

/// <summary>
/// Reads stored documents and queues document saves. All saves of one document in a transaction
/// collect in one <see cref="SaveDocumentChange"/>: the state before the transaction, the state
/// to store, and the history items with the snapshots taken after each command.
/// </summary>
public static class DocumentStorage
{
    private static IDocumentDataService DataService => Service<IDocumentDataService>.GetInstance();

    /// <summary>The stored document, without migration patches; null when not found.</summary>
    public static async Task<Document> Get(Guid id)
        => (await DataService.Get(id)).FromDataDTO();

    /// <summary>The stored document with this number, unless marked for deletion; null when not found.</summary>
    public static async Task<Document> GetByNumber(string documentNumber)
        => (await DataService.GetByNumber(documentNumber)).FromDataDTO();

    /// <summary>The id of the document with this number; null when there is none.</summary>
    public static Task<Guid?> GetIdByNumber(string documentNumber)
        => DataService.GetIdByNumber(documentNumber);

    public static async Task<List<DocumentInfo>> GetInfosByNumbers(IEnumerable<string> documentNumbers)
        => (await DataService.GetInfosByNumbers(documentNumbers)).Select(x => x.FromDataDTO()).ToList();

    /// <summary>
    /// Records the state of the document before the transaction changes it; the first one
    /// recorded in the transaction is kept.
    /// </summary>
    public static void AddOriginalSnapshotForUpdate(DocumentDataDTO original)
    {
        ArgumentNullException.ThrowIfNull(original);
        var change = GetOrAddChange(original.Id);
        change.OriginalDocument ??= original;
    }

    public static void AddOriginalSnapshotForUpdate(Document original)
    {
        ArgumentNullException.ThrowIfNull(original);
        AddOriginalSnapshotForUpdate(original.ToDataDTO());
    }

    /// <summary>
    /// Queues the history item of a command just executed, with the snapshot of the document after it
    /// (stored under the history item id).
    /// </summary>
    public static void SaveHistoryItem(DocumentDataDTO document, DocumentHistoryItem historyItem)
    {
        ArgumentNullException.ThrowIfNull(document);
        ArgumentNullException.ThrowIfNull(historyItem);

        var item = historyItem.ToDataDTO();
        item.DocumentId = document.Id;

        var change = GetOrAddChange(document.Id);
        change.DocumentHistory.Add(item);
        change.DocumentSnapshots.Add(new DocumentSnapshotDataDTO { Id = item.Id, DocumentSnapshot = document });
    }

    /// <summary>Queues the document to be stored in this state.</summary>
    public static void Update(DocumentDataDTO document)
    {
        ArgumentNullException.ThrowIfNull(document);
        GetOrAddChange(document.Id).ChangedDocument = document;
    }

    public static void Update(Document document)
    {
        ArgumentNullException.ThrowIfNull(document);
        Update(document.ToDataDTO());
    }

    private static SaveDocumentChange GetOrAddChange(Guid documentId)
    {
        var changes = ChangeStorage.Current;
        var change = changes.OfType<SaveDocumentChange>().FirstOrDefault(x => x.DocumentId == documentId);
        if (change == null)
        {
            change = new SaveDocumentChange { DocumentId = documentId };
            changes.Add(change);
        }

        return change;
    }
}
