// Stand-in for Cyriren.SearchEngine: a found document: its id and the requested tokens' entries
// that the searching holders may see.
namespace Cyriren.SearchEngine;

public interface IDocumentEntry : ITokenEntriesSource
{
    Guid DocumentId { get; }

    /// <summary>Token names the search asked for (all tokens of the document when it asked for none).</summary>
    IReadOnlyList<string> RequestedTokenNames { get; }
}

internal sealed class DocumentEntry : IDocumentEntry
{
    private readonly TokensList _tokens;

    public Guid DocumentId { get; }
    public IReadOnlyList<string> RequestedTokenNames { get; }
    public DocumentEntry(Guid documentId, IReadOnlyList<string> requestedTokenNames, IEnumerable<ITokenEntry> tokens)
    {
        DocumentId = documentId;
        RequestedTokenNames = requestedTokenNames;
        _tokens = new TokensList(tokens);
    }

    public IReadOnlyList<ITokenEntry> GetTokensList(string name) => _tokens.GetTokensList(name);

    public override string ToString() => DocumentId.ToString();
}
