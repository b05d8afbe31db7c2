// Stand-in for Cyriren.SearchEngine: the distinct values of one token found by a token search.
using System.Collections;

namespace Cyriren.SearchEngine;

public interface ITokenDefinition
{
    string Name { get; }
    string DisplayName { get; }
}

public sealed class TokensEntriesList : IReadOnlyList<ITokenEntry>
{
    private readonly List<ITokenEntry> _entries;

    public ITokenDefinition TokenDefinition { get; }

    public TokensEntriesList(ITokenDefinition tokenDefinition, IEnumerable<ITokenEntry> entries)
    {
        TokenDefinition = tokenDefinition;
        _entries = entries.ToList();
    }

    public int Count => _entries.Count;
    public ITokenEntry this[int index] => _entries[index];
    public IEnumerator<ITokenEntry> GetEnumerator() => _entries.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override string ToString() => $"{TokenDefinition?.Name}: {Count}";
}
