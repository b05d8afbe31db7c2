// Stand-in for Cyriren.SearchEngine: a document turned into its id, holders and token values.
namespace Cyriren.SearchEngine;

public sealed class IndexedDocument
{
    public Guid Id { get; }

    /// <summary>Who may find the document; empty when the definition names no holders.</summary>
    public IReadOnlyCollection<Guid> Holders { get; }

    public IReadOnlyList<TokenValue> Tokens { get; }

    internal bool HasHolders { get; }
    internal ILookup<string, TokenValue> TokensByName { get; }

    internal IndexedDocument(Guid id, IReadOnlyCollection<Guid> holders, IReadOnlyList<TokenValue> tokens)
    {
        Id = id;
        HasHolders = holders != null;
        Holders = holders ?? Array.Empty<Guid>();
        Tokens = tokens;
        TokensByName = tokens.ToLookup(x => x.Name, StringComparer.Ordinal);
    }

    internal bool IsVisibleTo(IReadOnlySet<Guid> scope) => scope == null || !HasHolders || Holders.Any(scope.Contains);

    internal IEnumerable<TokenValue> Visible(string name, IReadOnlySet<Guid> scope) =>
        TokensByName[name].Where(x => x.IsVisibleTo(scope));
}
