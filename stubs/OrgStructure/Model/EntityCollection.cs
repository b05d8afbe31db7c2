// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// The objects of one kind in an organisation, by id, in the order they were added. Enumerating
/// takes a snapshot, so the collection may change while a caller walks it.
/// </summary>
public class EntityCollection<T> : IReadOnlyCollection<T> where T : class, IOrgEntity
{
    private readonly object _sync = new();
    private readonly Dictionary<Guid, T> _byId = new();
    private readonly List<T> _ordered = new();

    internal EntityCollection(Organization organization)
    {
        Organization = organization;
    }

    protected Organization Organization { get; }

    /// <summary>Throws <see cref="KeyNotFoundException"/> for an unknown id.</summary>
    public T this[Guid id] =>
        GetOrDefault(id) ?? throw new KeyNotFoundException($"{typeof(T).Name} {id} is not in the organization");

    public T GetOrDefault(Guid id)
    {
        lock (_sync)
            return _byId.GetValueOrDefault(id);
    }

    public bool Contains(Guid id)
    {
        lock (_sync)
            return _byId.ContainsKey(id);
    }

    public int Count
    {
        get
        {
            lock (_sync)
                return _ordered.Count;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        T[] snapshot;
        lock (_sync)
            snapshot = _ordered.ToArray();
        return ((IEnumerable<T>)snapshot).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>Adds the item, or replaces the one with the same id in its place.</summary>
    internal void Put(T item)
    {
        lock (_sync)
        {
            if (_byId.TryGetValue(item.Id, out var old))
                _ordered[_ordered.IndexOf(old)] = item;
            else
                _ordered.Add(item);
            _byId[item.Id] = item;
        }
    }

    internal bool RemoveById(Guid id)
    {
        lock (_sync)
        {
            if (!_byId.Remove(id, out var old))
                return false;
            _ordered.Remove(old);
            return true;
        }
    }
}
