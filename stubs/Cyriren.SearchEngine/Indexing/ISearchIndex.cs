// Stand-in for Cyriren.SearchEngine: an index of documents of one definition, and the searches
// run on it for a set of holders.
namespace Cyriren.SearchEngine;

public interface ISearchIndex
{
    /// <summary>Searches that see every document and every token value.</summary>
    ISearchContext GetSearchContext();

    /// <summary>Searches that see only documents and token values these holders may see.</summary>
    ISearchContext GetSearchContext(IEnumerable<Guid> holders);

    /// <summary>Adds the document or replaces the one with its id.</summary>
    Task PutDocument(object document);

    Task PutDocuments<T>(IEnumerable<T> documents);

    Task RemoveDocument(Guid documentId);

    /// <summary>The document as the index would store it, without storing it.</summary>
    IndexedDocument ConvertDocument(object document);
}

public interface ISearchContext
{
    Task<IReadOnlyList<IDocumentEntry>> SearchDocuments(SearchDocumentsRequest request, CancellationToken ct = default);

    /// <summary>
    /// Documents meeting the query, most conditions met first (documents of equal rank keep their
    /// order), from <paramref name="startIndex"/>, at most <paramref name="count"/>.
    /// </summary>
    Task<IReadOnlyList<IDocumentEntry>> RankedSearchDocuments(Query query, int startIndex, int count, params string[] tokensToReturn);

    Task<int> CountDocuments(Query query, CancellationToken ct = default);

    Task<IReadOnlyList<TokensEntriesList>> SearchTokens(SearchTokensRequest request, CancellationToken ct = default);

    Task<IReadOnlyList<TokensEntriesList>> GetTokensByNames(GetTokensByNamesRequest request, CancellationToken ct = default);

    Task<TokensEntriesList> GetTokensByName(GetTokensByNameRequest request, CancellationToken ct = default);

    /// <summary>Whether the document (not necessarily stored) meets the query for these holders.</summary>
    bool CheckDocument(object document, Query query);
}
