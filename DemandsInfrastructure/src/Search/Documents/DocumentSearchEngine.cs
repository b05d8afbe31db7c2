/*
 * Runs document search against a search index obtained from an index provider, with results
 * limited to a set of holder ids. Most queries follow the same path: the token converter turns
 * tokens into a query, the index opens a search context for the holder scope, and the list-item or
 * token-group factory shapes the raw results. Plain and "with tasks" list items differ only in
 * which factory methods are called. Writes go straight to the index. Archived documents are
 * removed from the index on update instead of being stored.
 */
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Infrastructure.Search.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Infrastructure.Search.Documents;

/// <summary>
/// Holds no mutable state of its own; every query opens its own search context from the shared
/// index.
/// </summary>
internal class DocumentSearchEngine : ISearchEngine
{
    private readonly Cyriren.SearchEngine.ISearchIndex _searchIndex;
    private readonly ITokensToQueryConverter _tokensToQueryConverter;
    private readonly IDocumentListItemFactory _documentListItemFactory;
    private readonly TokenGroupsFactory _tokenGroupsFactory;
    private readonly DemandsConfiguration _config;
    private readonly ILogger<DocumentSearchEngine> _logger;

    /// <summary>
    /// Converts a single document in memory without querying the index. Returns null when none of
    /// the document's holders fall inside the scope. Otherwise it keeps only the tokens the scope
    /// may see and builds a plain list item sorted by the given definition.
    /// </summary>
    public DocumentListItem ConvertDocumentToListItem(
        DocumentDetails details,
        TokenDefinition sortTokenDefinition,
        IEnumerable<Guid> holders
    )
    {
        // Materialized once because the scope is enumerated for the document and again for each
        // token.
        var holdersScope = holders.ToArray();
        var d = _searchIndex.ConvertDocument(details);
        if (d.Holders.Intersect(holdersScope).IsEmpty())
        {
            return null;
        }

        // A token with null Holders carries no restriction and is always kept. A token with
        // holders is kept only if it shares at least one holder with the scope.
        var tokens = d
            .Tokens.Where(x => x.Holders == null || x.Holders.Intersect(holdersScope).Any())
            .ToList();
        return _documentListItemFactory.Create(
            details.Id,
            new Cyriren.SearchEngine.TokensList(tokens),
            sortTokenDefinition
        );
    }

    /// <summary>
    /// Follows the same steps as ConvertDocumentToListItem but builds the item through the
    /// factory's with-tasks variant.
    /// </summary>
    public DocumentListItem ConvertToDocumentWithTasksListItem(
        DocumentDetails details,
        TokenDefinition sortTokenDefinition,
        IEnumerable<Guid> holders
    )
    {
        var holdersScope = holders.ToArray();
        var d = _searchIndex.ConvertDocument(details);
        if (d.Holders.Intersect(holdersScope).IsEmpty())
        {
            return null;
        }

        var tokens = d
            .Tokens.Where(x => x.Holders == null || x.Holders.Intersect(holdersScope).Any())
            .ToList();
        return _documentListItemFactory.CreateWithTasks(
            details.Id,
            new Cyriren.SearchEngine.TokensList(tokens),
            sortTokenDefinition
        );
    }

    /// <summary>
    /// Tests whether one in-memory document matches the tokens, as seen through the holder scope's
    /// search context.
    /// </summary>
    public bool Check(
        DocumentDetails details,
        IEnumerable<IToken> tokens,
        IEnumerable<Guid> holders
    )
    {
        var tokensQuery = _tokensToQueryConverter.GetQuery(tokens);
        var context = _searchIndex.GetSearchContext(holders);
        return context.CheckDocument(details, tokensQuery);
    }

    /// <summary>
    /// Finds tokens matching a free-text term and groups them per definition. The result is
    /// reordered only when a comparer is supplied.
    /// </summary>
    public async Task<List<TokenGroup>> SearchTokens(
        string term,
        IEnumerable<TokenDefinition> filterDefinitions,
        IEnumerable<IToken> filterTokens,
        IEnumerable<Guid> holderScope,
        int perGroupCount,
        IComparer<TokenGroup> comparer = null,
        CancellationToken ct = default
    )
    {
        var filterTokenSet = filterTokens.ToHashSet();
        var context = _searchIndex.GetSearchContext(holderScope);
        // The per-name count is padded by the number of filter tokens. For example, perGroupCount
        // 5 with 2 filter tokens asks for 7 entries per name. The documents filter is built from
        // an empty token list, so the filter tokens reach only the group factory.
        var request = new Cyriren.SearchEngine.SearchTokensRequest
        {
            Pattern = term?.Trim(),
            CountPerTokenName = perGroupCount + filterTokenSet.Count,
            DocumentsFilter = _tokensToQueryConverter.GetQuery(new List<IToken>()),
            TokensNames = filterDefinitions.Select(x => x.Name).ToArray(),
        };
        var tokensList = await context.SearchTokens(request, ct);
        // DistinctBy keeps the first entry for each token definition and drops later ones.
        var tokenGroups = _tokenGroupsFactory.CreateSearchTokensGroups(
            tokensList.DistinctBy(x => x.TokenDefinition),
            filterTokenSet,
            perGroupCount,
            1,
            term
        );
        if (comparer != null)
        {
            tokenGroups = tokenGroups.OrderBy(x => x, comparer).ToList();
        }

        return tokenGroups;
    }

    /// <summary>
    /// Counts matches for each token batch and returns the counts in the same order as the batches.
    /// </summary>
    public async Task<int[]> CountDocuments(
        IEnumerable<IToken[]> tokens,
        IEnumerable<Guid> holderScope,
        CancellationToken ct
    )
    {
        var tokenBatches = tokens.ToArray();
        return await AsyncArrayUtil.Select(
            tokenBatches,
            (IToken[] tokenBatch, int index) => CountDocuments(tokenBatch, holderScope, ct)
        );
    }

    public async Task<int> CountDocuments(
        IEnumerable<IToken> tokens,
        IEnumerable<Guid> holderScope,
        CancellationToken ct
    )
    {
        var tokensQuery = _tokensToQueryConverter.GetQuery(tokens);
        var context = _searchIndex.GetSearchContext(holderScope);
        return await context.CountDocuments(tokensQuery, ct);
    }

    /// <summary>
    /// Returns every matching document id for each batch in two passes. The first pass counts the
    /// matches for every batch. The second pass asks each batch for exactly that many documents, so
    /// no fixed page size cuts the result short.
    /// </summary>
    public async Task<IReadOnlyList<IReadOnlySet<Guid>>> SearchDocumentIds(
        IEnumerable<IToken[]> tokenBatches,
        IEnumerable<Guid> holderScope,
        CancellationToken ct
    )
    {
        var tokenBatchesArray = tokenBatches.ToArray();
        var countArray = await CountDocuments(tokenBatchesArray, holderScope, ct);
        // The index passed by AsyncArrayUtil.Select pairs each batch with its own count from
        // countArray.
        var searchTokensBatch = (IToken[] tokenBatch, int index) =>
        {
            var request = new Cyriren.SearchEngine.SearchDocumentsRequest
            {
                SearchQuery = _tokensToQueryConverter.GetQuery(tokenBatch),
                Count = countArray[index],
            };
            return _searchIndex.GetSearchContext(holderScope).SearchDocuments(request, ct);
        };
        var lists = await AsyncArrayUtil.Select(tokenBatchesArray, searchTokensBatch);
        // Only document ids are kept, one set per batch, in batch order.
        return lists.Select(x => (IReadOnlySet<Guid>)x.Select(d => d.DocumentId).ToHashSet())
            .ToArray();
    }

    /// <summary>
    /// Lists candidate tokens of the given definitions that occur in documents matching the filter
    /// tokens. Each name is padded by the filter-token count, as in SearchTokens.
    /// </summary>
    public async Task<List<TokenGroup>> GetSuggestedTokens(
        IEnumerable<Guid> holderScope,
        IEnumerable<IToken> filterTokens,
        IEnumerable<TokenDefinition> definitions,
        int perGroupCount,
        CancellationToken ct = default
    )
    {
        var tokens = filterTokens.ToHashSet();
        var context = _searchIndex.GetSearchContext(holderScope);
        var request = new Cyriren.SearchEngine.GetTokensByNamesRequest
        {
            DocumentsFilter = _tokensToQueryConverter.GetQuery(tokens),
            TokensNames = definitions.Select(x => x.Name).ToArray(),
            CountPerTokenName = perGroupCount + tokens.Count,
        };
        var tokensEntries = await context.GetTokensByNames(request, ct);
        var result = _tokenGroupsFactory.CreateSuggestedTokensGroups(
            tokensEntries,
            definitions,
            tokens,
            perGroupCount,
            2
        );
        return result.ToList();
    }

    /// <summary>
    /// Returns one page of documents: Skip and Count map to the index's start index and count.
    /// Sorting uses the sort definition, direction and field. Only the tokens the factory needs for
    /// that sort are fetched.
    /// </summary>
    public async Task<List<DocumentListItem>> SearchDocuments(
        SearchOptions options,
        CancellationToken ct
    )
    {
        var query = _tokensToQueryConverter.GetQuery(options.Tokens);
        var context = _searchIndex.GetSearchContext(options.HolderScope);
        var tokensToReturn = _documentListItemFactory.GetRequiredTokenDefinitions(
            options.SortTokenDefinition
        );
        var searchRequest = new Cyriren.SearchEngine.SearchDocumentsRequest
        {
            SearchQuery = query,
            StartIndex = options.Skip,
            Count = options.Count,
            TokensToReturn = tokensToReturn,
            SortToken = new Cyriren.SearchEngine.SortTokenInfo
            {
                Name = options.SortTokenDefinition,
                Direction = options.SortDirection.ToSearchEngineSortDirection(),
                Field = options.SortField.ToSearchEngineTokenSortField(),
            },
        };
        var documents = await context.SearchDocuments(searchRequest, ct);
        // Items the factory returns as null are dropped, so a page can hold fewer than Count
        // items.
        var documentModels = documents
            .Select(x => _documentListItemFactory.Create(x, options.SortTokenDefinition))
            .Where(x => x != null);
        var list = documentModels.ToList();
        return list;
    }

    /// <summary>
    /// Same as SearchDocuments, but it requests the with-tasks token set and builds with-tasks
    /// items.
    /// </summary>
    public async Task<List<DocumentListItem>> GetDocumentsWithTasks(
        SearchOptions options,
        CancellationToken ct
    )
    {
        var query = _tokensToQueryConverter.GetQuery(options.Tokens);
        var context = _searchIndex.GetSearchContext(options.HolderScope);
        var tokensToReturn = _documentListItemFactory.GetWithTasksRequiredTokenDefinitions(
            options.SortTokenDefinition
        );
        var searchRequest = new Cyriren.SearchEngine.SearchDocumentsRequest
        {
            SearchQuery = query,
            StartIndex = options.Skip,
            Count = options.Count,
            TokensToReturn = tokensToReturn,
            SortToken = new Cyriren.SearchEngine.SortTokenInfo
            {
                Name = options.SortTokenDefinition,
                Direction = options.SortDirection.ToSearchEngineSortDirection(),
                Field = options.SortField.ToSearchEngineTokenSortField(),
            },
        };
        var documents = await context.SearchDocuments(searchRequest, ct);
        var documentModels = documents
            .Select(x => _documentListItemFactory.CreateWithTasks(x, options.SortTokenDefinition))
            .Where(x => x != null);
        var list = documentModels.ToList();
        return list;
    }

    public async Task Upsert(IEnumerable<DocumentDetails> documents)
    {
        await _searchIndex.PutDocuments(documents);
    }

    /// <summary>
    /// Archived documents are removed from the index; every other state is stored or overwritten.
    /// </summary>
    public async Task Update(DocumentDetails details)
    {
        await (
            details.Document.State == DocumentState.Archived
                ? _searchIndex.RemoveDocument(details.Document.Id)
                : _searchIndex.PutDocument(details)
        );
    }

    public async Task Delete(Guid documentId)
    {
        await _searchIndex.RemoveDocument(documentId);
    }

    public DocumentSearchEngine(
        ITokensToQueryConverter tokensToQueryConverter,
        TokenGroupsFactory tokenGroupsFactory,
        IDocumentListItemFactory documentListItemFactory,
        ISearchIndexProvider searchIndexProvider,
        DemandsConfiguration config,
        ILogger<DocumentSearchEngine> logger
    )
    {
        _tokensToQueryConverter = tokensToQueryConverter;
        _tokenGroupsFactory = tokenGroupsFactory;
        _documentListItemFactory = documentListItemFactory;
        _config = config;
        _logger = logger;
        // The index is read from the provider once and reused for the engine's lifetime.
        _searchIndex = searchIndexProvider.DocumentSearchIndex;
    }
}
