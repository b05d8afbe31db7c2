using System.Collections.Concurrent;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services.OrgStructure;

/// <summary>
/// The organisation as Demands sees it: the domain objects made of one loaded org structure, with
/// the lookups the services read. The view builder steps fill it once per load; later changes made
/// through the services (substitutions, procurations, relations, groups) are applied to it as well,
/// under <see cref="SafeUpdate(Action)"/> where they change shared objects.
/// </summary>
public class DemandsOrganizationView
{
    private readonly SemaphoreSlim _updateLock = new(1, 1);
    private readonly object _relationsSync = new();

    public Dictionary<Guid, Employee> Employees { get; } = new();

    public Dictionary<string, Employee> ExternalIdEmployeeMap { get; } = new();

    public Dictionary<string, Employee> EmailEmployeeMap { get; } = new(StringComparer.OrdinalIgnoreCase);

    public Dictionary<string, Employee> DomainLoginEmployeeMap { get; } = new(StringComparer.OrdinalIgnoreCase);

    public Dictionary<Guid, OrgUnit> OrgUnits { get; } = new();

    /// <summary>Units that are organisations (legal entities).</summary>
    public IReadOnlyCollection<OrgUnit> Organizations { get; set; } = Array.Empty<OrgUnit>();

    /// <summary>The top unit of the structure.</summary>
    public OrgUnit RootOrgUnit { get; set; }

    public Dictionary<Guid, Appointment> Appointments { get; } = new();

    public ConcurrentDictionary<Guid, Substitution> Substitutions { get; } = new();

    public ConcurrentDictionary<Guid, Procuration> ProcurationById { get; } = new();

    /// <summary>Procurations by registration number; one number may cover several procurations.</summary>
    public ConcurrentDictionary<string, Procuration[]> ProcurationsByNumber { get; } = new();

    public ConcurrentDictionary<Guid, OrgGroup> OrgGroups { get; } = new();

    public ConcurrentDictionary<Guid, OrgGroupComposition> CompositionByOrgGroupId { get; } = new();

    public ConcurrentDictionary<Guid, OrgRelationType> RelationTypes { get; } = new();

    /// <summary>Relations by the id of their principal object.</summary>
    public ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>> PrincipalIdsRelationsMap { get; } = new();

    /// <summary>Relations by the id of their dependent object.</summary>
    public ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>> DependentIdsRelationsMap { get; } = new();

    /// <summary>Relations by the id of their type.</summary>
    public ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>> TypeIdsRelationsMap { get; } = new();

    /// <summary>
    /// Runs a change of shared view objects; changes run one at a time, so two updates of the same
    /// list do not lose each other's items.
    /// </summary>
    public Task SafeUpdate(Action update) => SafeUpdate(() =>
    {
        update();
        return Task.CompletedTask;
    });

    /// <inheritdoc cref="SafeUpdate(Action)"/>
    public async Task SafeUpdate(Func<Task> update)
    {
        await _updateLock.WaitAsync();
        try
        {
            await update();
        }
        finally
        {
            _updateLock.Release();
        }
    }

    public void AddSubstitution(Substitution substitution) => Substitutions[substitution.Id] = substitution;

    public void RemoveSubstitution(Substitution substitution) => Substitutions.TryRemove(substitution.Id, out _);

    public void AddRelationType(OrgRelationType relationType) => RelationTypes.TryAdd(relationType.Id, relationType);

    /// <summary>Adds relations to the lookups (a relation with an id already there replaces it).</summary>
    public void AddRelations(IEnumerable<IOrgRelation> relations) => UpdateRelations(relations, Array.Empty<IOrgRelation>());

    /// <summary>Removes the relations (by id) from the lookups, then adds the new ones.</summary>
    public void UpdateRelations(IEnumerable<IOrgRelation> relationsToAdd, IEnumerable<IOrgRelation> relationsToRemove)
    {
        var toAdd = relationsToAdd.ToList();
        var removedIds = relationsToRemove.Select(x => x.Id).Concat(toAdd.Select(x => x.Id)).ToHashSet();

        lock (_relationsSync)
        {
            foreach (var map in new[] { PrincipalIdsRelationsMap, DependentIdsRelationsMap, TypeIdsRelationsMap })
            {
                foreach (var (key, relations) in map)
                {
                    if (relations.Any(x => removedIds.Contains(x.Id)))
                        map[key] = relations.Where(x => !removedIds.Contains(x.Id)).ToArray();
                }
            }

            foreach (var relation in toAdd)
            {
                Add(PrincipalIdsRelationsMap, GetId(relation.Principle), relation);
                Add(DependentIdsRelationsMap, GetId(relation.Dependent), relation);
                Add(TypeIdsRelationsMap, relation.Type.Id, relation);
            }
        }
    }

    private static void Add(ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>> map, Guid key, IOrgRelation relation)
        => map[key] = map.TryGetValue(key, out var relations) ? [..relations, relation] : [relation];

    private static Guid GetId(object item) => item switch
    {
        Entity entity => entity.Id,
        Procuration procuration => procuration.Id,
        OrgGroup orgGroup => orgGroup.Id,
        Substitution substitution => substitution.Id,
        _ => throw new NotSupportedException($"Org relation ends of type {item?.GetType().Name} are not supported")
    };
}
