// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// The relation types of the organisation, by id.
/// </summary>
public class RelationTypeCollection : IReadOnlyCollection<RelationType>
{
    private readonly object _sync = new();
    private readonly Dictionary<Guid, RelationType> _byId = new();

    /// <summary>Throws <see cref="KeyNotFoundException"/> for an unknown id.</summary>
    public RelationType this[Guid id] =>
        GetOrDefault(id) ?? throw new KeyNotFoundException($"Relation type {id} is not in the organization");

    public RelationType GetOrDefault(Guid id)
    {
        lock (_sync)
            return _byId.GetValueOrDefault(id);
    }

    public bool Contains(Guid id)
    {
        lock (_sync)
            return _byId.ContainsKey(id);
    }

    /// <summary>Adds the type; an existing type with the same id is kept.</summary>
    public void Create(RelationType relationType)
    {
        lock (_sync)
            _byId.TryAdd(relationType.Id, relationType);
    }

    public int Count
    {
        get
        {
            lock (_sync)
                return _byId.Count;
        }
    }

    public IEnumerator<RelationType> GetEnumerator()
    {
        RelationType[] snapshot;
        lock (_sync)
            snapshot = _byId.Values.ToArray();
        return ((IEnumerable<RelationType>)snapshot).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
