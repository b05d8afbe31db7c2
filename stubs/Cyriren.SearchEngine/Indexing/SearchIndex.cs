// Stand-in for Cyriren.SearchEngine: the in-memory index: documents converted to token values at
// put time, searched by evaluating the query tree on each document.
namespace Cyriren.SearchEngine;

internal sealed class SearchIndex : ISearchIndex
{
    private readonly object _sync = new();
    private readonly Dictionary<Guid, IndexedDocument> _documents = new();
    private readonly List<Guid> _order = new();

    public IndexDefinition Definition { get; }

    public SearchIndex(IndexDefinition definition)
    {
        Definition = definition;
    }

    public ISearchContext GetSearchContext() => new SearchContext(this, null);

    public ISearchContext GetSearchContext(IEnumerable<Guid> holders) =>
        new SearchContext(this, (holders ?? Enumerable.Empty<Guid>()).ToHashSet());

    public IndexedDocument ConvertDocument(object document) => Definition.Document.Convert(document);

    public Task PutDocument(object document)
    {
        Store(new[] { ConvertDocument(document) });
        return Task.CompletedTask;
    }

    /// <summary>All documents are converted before any is stored, so a failing one stores none.</summary>
    public Task PutDocuments<T>(IEnumerable<T> documents)
    {
        var converted = (documents ?? Enumerable.Empty<T>()).Select(x => ConvertDocument(x)).ToList();
        Store(converted);
        return Task.CompletedTask;
    }

    public Task RemoveDocument(Guid documentId)
    {
        lock (_sync)
        {
            if (_documents.Remove(documentId))
            {
                _order.Remove(documentId);
            }
        }

        return Task.CompletedTask;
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
