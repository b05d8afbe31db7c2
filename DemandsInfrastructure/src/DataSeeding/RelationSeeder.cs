using Demands.Core.Model.Organization;
using Demands.Services;
using Microsoft.Extensions.Logging;

namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Makes sure fixed relations exist in the org structure: <see cref="Seed"/> stores, in one update,
/// those of its seeds the structure does not have yet: a relation is there when one with its id, or one of its type between
/// the same two objects, exists. Existing relations are neither changed nor removed.
/// </summary>
public class RelationSeeder
{
    private readonly IOrgRelationService _orgRelationService;
    private readonly ILogger<RelationSeeder> _logger;
    private readonly List<IOrgRelation> _seeds = new();

    public RelationSeeder(IOrgRelationService orgRelationService, ILogger<RelationSeeder> logger)
    {
        _orgRelationService = orgRelationService;
        _logger = logger;
    }

    public async Task Seed(CancellationToken ct)
    {
        var toAdd = new List<IOrgRelation>();
        foreach (var group in _seeds.Where(x => x.Type != null).GroupBy(x => x.Type.Id))
        {
            ct.ThrowIfCancellationRequested();

            var existing = _orgRelationService.GetByTypeId(group.Key).ToList();
            foreach (var relation in group)
            {
                if (existing.Concat(toAdd).Any(x => IsSame(x, relation)))
                {
                    _logger.LogDebug("Relation {Relation} ({Id}) exists, left as it is", relation, relation.Id);
                    continue;
                }

                _logger.LogInformation("Seeding relation {Relation} ({Id})", relation, relation.Id);
                toAdd.Add(relation);
            }
        }

        foreach (var relation in _seeds.Where(x => x.Type == null))
            _logger.LogWarning("Relation {Relation} ({Id}) has no type and is not seeded", relation, relation.Id);

        if (toAdd.Count > 0)
            await _orgRelationService.UpdateRelations(toAdd, Array.Empty<IOrgRelation>());
    }

    private static bool IsSame(IOrgRelation existing, IOrgRelation seed) =>
        existing.Id == seed.Id
        || (existing.Type?.Id == seed.Type.Id
            && Equals(existing.Principle, seed.Principle)
            && Equals(existing.Dependent, seed.Dependent));
}
