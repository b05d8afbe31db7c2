// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// The relations of the organisation. Changes are applied to the loaded organisation only.
/// </summary>
public class RelationCollection : IReadOnlyCollection<Relation>
{
    private readonly object _sync = new();
    private readonly List<Relation> _relations = new();

    /// <summary>Removes the relations with the given ids, then adds (or replaces by id) the given ones.</summary>
    public Task Update(Relation[] relationsToAdd, Guid[] relationIdsToRemove)
    {
        lock (_sync)
        {
            var removed = relationIdsToRemove.Concat(relationsToAdd.Select(x => x.Id)).ToHashSet();
            _relations.RemoveAll(x => removed.Contains(x.Id));
            _relations.AddRange(relationsToAdd);
        }

        return Task.CompletedTask;
    }

    public int Count
    {
        get
        {
            lock (_sync)
                return _relations.Count;
        }
    }

    public IEnumerator<Relation> GetEnumerator()
    {
        Relation[] snapshot;
        lock (_sync)
            snapshot = _relations.ToArray();
        return ((IEnumerable<Relation>)snapshot).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
