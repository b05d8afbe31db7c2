// Stand-in for Cyriren.SearchEngine: searches on the in-memory index for one holder scope.
using System.Globalization;

namespace Cyriren.SearchEngine;

internal sealed class SearchContext : ISearchContext
{
    private readonly SearchIndex _index;
    private readonly IReadOnlySet<Guid> _scope;
    private readonly MatchContext _match;

    public SearchContext(SearchIndex index, IReadOnlySet<Guid> scope)
    {
        _index = index;
        _scope = scope;
        _match = new MatchContext { Scope = scope, TokenInfo = index.GetTokenInfo };
    }

    public Task<IReadOnlyList<IDocumentEntry>> SearchDocuments(SearchDocumentsRequest request, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        ct.ThrowIfCancellationRequested();
        IEnumerable<(IndexedDocument Document, double Score)> found = Find(request.SearchQuery);
        if (request.SortToken?.Name is { } sortName)
        {
            found = Sort(found.ToList(), sortName, request.SortToken.Direction, request.SortToken.Field);
        }

        return Task.FromResult(Page(found, request.StartIndex, request.Count, request.TokensToReturn));
    }

    public Task<IReadOnlyList<IDocumentEntry>> RankedSearchDocuments(Query query, int startIndex, int count, params string[] tokensToReturn)
    {
        var found = Find(query).OrderByDescending(x => x.Score);
        return Task.FromResult(Page(found, startIndex, count, tokensToReturn is { Length: > 0 } ? tokensToReturn : Array.Empty<string>()));
    }

    public Task<int> CountDocuments(Query query, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        return Task.FromResult(Find(query).Count());
    }

    public bool CheckDocument(object document, Query query)
    {
        var converted = _index.ConvertDocument(document);
        return converted.IsVisibleTo(_scope) && (query == null || query.Matches(converted, _match, out _));
    }

    public Task<IReadOnlyList<TokensEntriesList>> SearchTokens(SearchTokensRequest request, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        ct.ThrowIfCancellationRequested();
        var result = CollectTokens(request.DocumentsFilter, request.TokensNames, request.Pattern?.Trim(), request.CountPerTokenName)
            .Where(x => x.Count > 0)
            .ToList();
        return Task.FromResult<IReadOnlyList<TokensEntriesList>>(result);
    }

    public Task<IReadOnlyList<TokensEntriesList>> GetTokensByNames(GetTokensByNamesRequest request, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        ct.ThrowIfCancellationRequested();
        var result = CollectTokens(request.DocumentsFilter, request.TokensNames, null, request.CountPerTokenName)
            .Where(x => x.Count > 0)
            .ToList();
        return Task.FromResult<IReadOnlyList<TokensEntriesList>>(result);
    }

    public Task<TokensEntriesList> GetTokensByName(GetTokensByNameRequest request, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(request);
        ct.ThrowIfCancellationRequested();
        return Task.FromResult(CollectTokens(request.DocumentsFilter, new[] { request.TokenName }, null, request.Count).Single());
    }

    private IEnumerable<(IndexedDocument Document, double Score)> Find(Query query)
    {
        foreach (var document in _index.Snapshot())
        {
            if (!document.IsVisibleTo(_scope)) continue;
            if (query == null)
            {
                yield return (document, 0);
            }
            else if (query.Matches(document, _match, out var score))
            {
                yield return (document, score);
            }
        }
    }

    private IReadOnlyList<IDocumentEntry> Page(IEnumerable<(IndexedDocument Document, double Score)> found, int startIndex, int count, string[] tokensToReturn)
    {
        if (count <= 0) return Array.Empty<IDocumentEntry>();
        return found
            .Skip(Math.Max(0, startIndex))
            .Take(count)
            .Select(x => ToEntry(x.Document, x.Score, tokensToReturn))
            .ToList();
    }

    private IDocumentEntry ToEntry(IndexedDocument document, double score, string[] tokensToReturn)
    {
        var names = tokensToReturn ?? document.Tokens.Select(x => x.Name).Distinct().ToArray();
        var wanted = names.ToHashSet(StringComparer.Ordinal);
        var tokens = document.Tokens.Where(x => wanted.Contains(x.Name) && x.IsVisibleTo(_scope));
        return new DocumentEntry(document.Id, names, tokens);
    }

    /// <summary>
    /// Documents without a value of the sort token come last; among equal keys the put order stays.
    /// A document's key is its smallest value for ascending and its largest for descending order.
    /// Numbers (and dates, by ticks) order before strings; strings compare case-insensitively.
    /// </summary>
    private IEnumerable<(IndexedDocument Document, double Score)> Sort(
        List<(IndexedDocument Document, double Score)> found, string name, SortDirection direction, TokenSortField field)
    {
        var info = _index.GetTokenInfo(name);
        var byString = field == TokenSortField.None && info?.Sort == TokenSortKind.String;
        var descending = direction == SortDirection.Descending;
        var comparer = Comparer<(long? Number, string Text)>.Create((a, b) =>
            a.Number != null && b.Number != null ? a.Number.Value.CompareTo(b.Number.Value)
            : a.Number != null ? -1
            : b.Number != null ? 1
            : string.Compare(a.Text, b.Text, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase));

        (long? Number, string Text)? Key(IndexedDocument document)
        {
            var keys = document.Visible(name, _scope).Select(x => field switch
                {
                    TokenSortField.Number => (x.NumberValue, null),
                    TokenSortField.DateCreate => (x.DateTimeValue?.Ticks, null),
                    _ when byString => ((long?)null, x.StringValue),
                    _ => (x.NumberValue ?? x.DateTimeValue?.Ticks, x.StringValue)
                })
                .Where(x => x.Item1 != null || x.Item2 != null)
                .Select(x => ((long?)x.Item1, (string)x.Item2))
                .ToList();
            if (keys.Count == 0) return null;
            return descending ? keys.Max(comparer) : keys.Min(comparer);
        }

        var keyed = found.Select(x => (Item: x, Key: Key(x.Document))).ToList();
        var withKey = keyed.Where(x => x.Key != null);
        var ordered = descending ? withKey.OrderByDescending(x => x.Key.Value, comparer) : withKey.OrderBy(x => x.Key.Value, comparer);
        return ordered.Concat(keyed.Where(x => x.Key == null)).Select(x => x.Item);
    }

    /// <summary>
    /// One list per token name, in the order asked: the distinct values (by value id) of the
    /// documents meeting the filter, that the holders may see and whose string or terms contain the
    /// pattern, ordered as the token declares (by frequency when it declares nothing), then its
    /// variables whose display name contains the pattern.
    /// </summary>
    private List<TokensEntriesList> CollectTokens(Query filter, string[] names, string pattern, int countPerName)
    {
        var documents = Find(filter).Select(x => x.Document).ToList();
        names ??= documents.SelectMany(x => x.Tokens).Select(x => x.Name).Distinct().ToArray();
        var result = new List<TokensEntriesList>();
        foreach (var name in names.Where(x => x != null).Distinct())
        {
            var info = _index.GetTokenInfo(name);
            var groups = documents
                .SelectMany(d => d.Visible(name, _scope).DistinctBy(x => x.ValueId))
                .Where(x => Meets(x, pattern))
                .GroupBy(x => x.ValueId)
                .Select(g => (Entry: g.First(), Count: g.Count()))
                .ToList();

            IEnumerable<(TokenValue Entry, int Count)> ordered = (info?.Sort ?? TokenSortKind.Statistic) switch
            {
                TokenSortKind.Number => Order(groups, x => x.Entry.NumberValue, info.SortDirection),
                TokenSortKind.String => Order(groups, x => x.Entry.StringValue, info.SortDirection),
                _ => groups.OrderByDescending(x => x.Count)
            };
            var entries = ordered.Select(x => (ITokenEntry)x.Entry).ToList();

            if (info != null)
            {
                entries.AddRange(info.Variables
                    .Where(v => string.IsNullOrEmpty(pattern) || v.DisplayName.Contains(pattern, StringComparison.CurrentCultureIgnoreCase))
                    .Select(v => new TokenValue { Name = name, ValueId = v.ValueId, StringValue = v.DisplayName, Terms = new[] { v.DisplayName } }));
            }

            if (countPerName > 0 && entries.Count > countPerName)
            {
                entries = entries.Take(countPerName).ToList();
            }

            ITokenDefinition definition = info ?? new TokenInfo { Name = name, DisplayName = name };
            result.Add(new TokensEntriesList(definition, entries));
        }

        return result;
    }

    private static IEnumerable<(TokenValue Entry, int Count)> Order<TKey>(
        IEnumerable<(TokenValue Entry, int Count)> items, Func<(TokenValue Entry, int Count), TKey> key, SortDirection direction) =>
        direction == SortDirection.Descending ? items.OrderByDescending(key) : items.OrderBy(key);

    private static bool Meets(TokenValue value, string pattern) =>
        string.IsNullOrEmpty(pattern)
        || value.StringValue?.Contains(pattern, StringComparison.CurrentCultureIgnoreCase) == true
        || value.Terms.Any(t => t.Contains(pattern, StringComparison.CurrentCultureIgnoreCase));
}
