using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Services.Extensions;

namespace Demands.Services.Search;

/// <summary>
/// Search of documents and of search tokens within what the holders may see, over the search
/// engine.
/// </summary>
public class DocumentSearchService : BaseService
{
    /// <summary>How many tokens each group of suggestions holds.</summary>
    public const int PerGroupCount = 10;

    private readonly ISearchEngine _searchEngine;
    private readonly ITokenGroupComparerProvider _comparerProvider;

    public DocumentSearchService(ISearchEngine searchEngine, ITokenGroupComparerProvider comparerProvider)
    {
        _searchEngine = searchEngine;
        _comparerProvider = comparerProvider;
    }

    /// <summary>A page of the documents matching the options, sorted as they say.</summary>
    public Task<List<DocumentListItem>> Search(SearchOptions options, CancellationToken ct) =>
        _searchEngine.SearchDocuments(options, ct);

    /// <summary>A page of the matching documents, each with its implementation tasks.</summary>
    public Task<List<DocumentListItem>> GetWithTasks(SearchOptions options, CancellationToken ct) =>
        _searchEngine.GetDocumentsWithTasks(options, ct);

    public Task<int> Count(IEnumerable<Guid> holders, IEnumerable<IToken> tokens, CancellationToken ct) =>
        _searchEngine.CountDocuments(tokens ?? Enumerable.Empty<IToken>(), holders, ct);

    /// <summary>
    /// Tokens of the definitions whose text matches the term, grouped by definition, among the
    /// documents that the holders see and that match the tokens already chosen.
    /// </summary>
    public Task<List<TokenGroup>> SearchTokens(IEnumerable<Guid> holders, string term, IEnumerable<TokenDefinition> definitions,
        IEnumerable<IToken> filterTokens, CancellationToken ct) =>
        _searchEngine.SearchTokens(term ?? string.Empty, definitions, filterTokens ?? Enumerable.Empty<IToken>(), holders,
            PerGroupCount, _comparerProvider.Get(), ct);

    /// <summary>The most frequent tokens of the definitions among the documents the current user sees.</summary>
    public Task<List<TokenGroup>> GetSuggestedTokens(IEnumerable<IToken> filterTokens, IEnumerable<TokenDefinition> definitions,
        int limit, CancellationToken ct)
    {
        var holders = UserService.GetHolders();
        return _searchEngine.GetSuggestedTokens(holders, filterTokens ?? Enumerable.Empty<IToken>(), definitions, limit, ct);
    }
}
