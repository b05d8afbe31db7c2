// Stand-in for Cyriren.SearchEngine: the index: documents converted to token values at put time,
// searched in memory by evaluating the query tree on each document; with a table (the PostgreSQL
// provider) every put and removal is written there first and the table is read at set-up.
namespace Cyriren.SearchEngine;

internal sealed class SearchIndex : ISearchIndex
{
    private readonly object _sync = new();
    private readonly Dictionary<Guid, IndexedDocument> _documents = new();
    private readonly List<Guid> _order = new();

    private readonly PostgreSqlIndexTable _table;

    public IndexDefinition Definition { get; }

    public SearchIndex(IndexDefinition definition, PostgreSqlIndexTable table = null)
    {
        Definition = definition;
        _table = table;
        if (table != null)
        {
            Store(table.Load());
        }
    }

    public ISearchContext GetSearchContext() => new SearchContext(this, null);

    public ISearchContext GetSearchContext(IEnumerable<Guid> holders) =>
        new SearchContext(this, (holders ?? Enumerable.Empty<Guid>()).ToHashSet());

    public IndexedDocument ConvertDocument(object document) => Definition.Document.Convert(document);

    public Task PutDocument(object document) => Put(new[] { ConvertDocument(document) });

    /// <summary>All documents are converted before any is stored, so a failing one stores none.</summary>
    public Task PutDocuments<T>(IEnumerable<T> documents) =>
        Put((documents ?? Enumerable.Empty<T>()).Select(x => ConvertDocument(x)).ToList());

    public async Task RemoveDocument(Guid documentId)
    {
        if (_table != null)
        {
            await _table.Delete(documentId);
        }

        lock (_sync)
        {
            if (_documents.Remove(documentId))
            {
                _order.Remove(documentId);
            }
        }
    }

    private async Task Put(IReadOnlyList<IndexedDocument> documents)
    {
        if (_table != null)
        {
            await _table.Save(documents);
        }

        Store(documents);
    }

    private void Store(IEnumerable<IndexedDocument> documents)
    {
        lock (_sync)
        {
            foreach (var document in documents)
            {
                if (!_documents.ContainsKey(document.Id))
                {
                    _order.Add(document.Id);
                }

                _documents[document.Id] = document;
            }
        }
    }

    /// <summary>A consistent copy of the stored documents in the order they were first put.</summary>
    internal List<IndexedDocument> Snapshot()
    {
        lock (_sync)
        {
            return _order.Select(x => _documents[x]).ToList();
        }
    }

    internal TokenInfo GetTokenInfo(string name) => (TokenInfo)Definition.Document.GetToken(name);
}
