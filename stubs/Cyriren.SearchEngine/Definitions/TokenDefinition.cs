// Stand-in for Cyriren.SearchEngine: a built token definition: its name and how it draws values
// from a document of type T.
namespace Cyriren.SearchEngine;

public sealed class TokenDefinition<T> : ITokenDefinition
{
    internal TokenInfo Info { get; }
    internal Func<T, IEnumerable<TokenValue>> Extract { get; }

    public string Name => Info.Name;
    public string DisplayName => Info.DisplayName;

    internal TokenDefinition(TokenInfo info, Func<T, IEnumerable<TokenValue>> extract)
    {
        Info = info;
        Extract = extract;
    }

    /// <summary>The same token read from the part of a larger document that <paramref name="part"/> selects.</summary>
    internal TokenDefinition<TDocument> Lift<TDocument>(Func<TDocument, T> part) =>
        new(Info, document =>
        {
            var value = part(document);
            return value == null ? Enumerable.Empty<TokenValue>() : Extract(value);
        });

    public override string ToString() => Name;
}

internal enum TokenSortKind
{
    None,
    Number,
    String,
    Statistic
}

/// <summary>What the index knows of a token apart from the values: names, sort and variables.</summary>
internal sealed class TokenInfo : ITokenDefinition
{
    public string Name { get; init; }
    public string DisplayName { get; init; }
    public bool IsText { get; init; }
    public TokenSortKind Sort { get; init; }
    public SortDirection SortDirection { get; init; }
    public IReadOnlyList<TokenVariable> Variables { get; init; } = Array.Empty<TokenVariable>();
}

/// <summary>
/// A named condition on the token's number that behaves as one more value: it is offered among the
/// token's values and a document has it when one of its values satisfies the predicate at query time.
/// </summary>
internal sealed class TokenVariable
{
    public string Name { get; init; }
    public string DisplayName { get; init; }
    public Func<long?, bool> Predicate { get; init; }
    public long ValueId => SearchEngine.GenerateValueId(Name);
}
