namespace Demands.Core.Model.Search;

/// <summary>
/// A page of a document search: the holders whose documents may be seen, the tokens to match, and
/// the sort order.
/// </summary>
public class SearchOptions
{
    public const int DefaultCount = 20;

    public IReadOnlyCollection<Guid> HolderScope { get; }
    public IReadOnlyCollection<IToken> Tokens { get; }
    public TokenDefinition SortTokenDefinition { get; }
    public SortDirection SortDirection { get; }
    public TokenSortField SortField { get; }
    public int Skip { get; }
    public int Count { get; }

    public SearchOptions(IEnumerable<Guid> holderScope, IEnumerable<IToken> tokens, TokenDefinition sortTokenDefinition,
        SortDirection sortDirection, TokenSortField sortField, int? skip, int? count)
    {
        HolderScope = holderScope?.ToArray() ?? [];
        Tokens = tokens?.Where(x => x != null).ToArray() ?? [];
        SortTokenDefinition = sortTokenDefinition;
        SortDirection = sortDirection;
        SortField = sortField;
        Skip = Math.Max(skip ?? 0, 0);
        Count = count ?? DefaultCount;
    }
}
