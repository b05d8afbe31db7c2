// Stand-in for Cyriren.SearchEngine: a plain list of token entries read by token name.
using System.Collections;

namespace Cyriren.SearchEngine;

public class TokensList : IReadOnlyList<ITokenEntry>, ITokenEntriesSource
{
    private readonly List<ITokenEntry> _entries;
    private readonly ILookup<string, ITokenEntry> _byName;

    public TokensList(IEnumerable<ITokenEntry> entries)
    {
        _entries = entries?.Where(x => x != null).ToList() ?? new List<ITokenEntry>();
        _byName = _entries.ToLookup(x => x.Name, StringComparer.Ordinal);
    }

    public IReadOnlyList<ITokenEntry> GetTokensList(string name) => _byName[name].ToList();

    public int Count => _entries.Count;
    public ITokenEntry this[int index] => _entries[index];
    public IEnumerator<ITokenEntry> GetEnumerator() => _entries.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
