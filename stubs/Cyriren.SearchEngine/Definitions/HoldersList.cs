// Stand-in for Cyriren.SearchEngine: the holders (user, appointment, org unit ids) allowed to see a
// token value. Any means everyone; Empty means no one (such a value is not indexed at all).
using System.Collections;

namespace Cyriren.SearchEngine;

public sealed class HoldersList : IReadOnlyCollection<Guid>
{
    private readonly HashSet<Guid> _ids;

    public static HoldersList Any { get; } = new(isAny: true);
    public static HoldersList Empty => new(Array.Empty<Guid>());

    internal bool IsAny { get; }
    public int Count => _ids.Count;

    public HoldersList(IEnumerable<Guid> ids)
    {
        _ids = ids == null ? new HashSet<Guid>() : new HashSet<Guid>(ids);
    }

    private HoldersList(bool isAny)
    {
        IsAny = isAny;
        _ids = new HashSet<Guid>();
    }

    public IEnumerator<Guid> GetEnumerator() => _ids.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public static implicit operator HoldersList(Guid[] ids) => new(ids);
    public static implicit operator HoldersList(List<Guid> ids) => new(ids);
    public static implicit operator HoldersList(HashSet<Guid> ids) => new(ids);
    public static implicit operator HoldersList(Guid id) => new(new[] { id });

    public override string ToString() => IsAny ? "Any" : $"[{string.Join(", ", _ids)}]";
}
