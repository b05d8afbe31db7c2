using Demands.Core.Model.Organization;
using Demands.Services;
using Microsoft.Extensions.Logging;

namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Makes sure the relation types the program knows by id exist in the org structure. Seed loaders add
/// the types (<see cref="Add(IEnumerable{OrgRelationType})"/>), then <see cref="Seed"/> creates the missing ones; an
/// existing type is left as it is (its name and description are not rewritten).
/// </summary>
public class RelationTypeSeeder
{
    private readonly IOrgRelationService _orgRelationService;
    private readonly ILogger<RelationTypeSeeder> _logger;
    private readonly List<OrgRelationType> _seeds = new();

    public RelationTypeSeeder(IOrgRelationService orgRelationService, ILogger<RelationTypeSeeder> logger)
    {
        _orgRelationService = orgRelationService;
        _logger = logger;
    }

    public void Add(IEnumerable<OrgRelationType> relationTypes) => _seeds.AddRange(relationTypes);

    public Task Seed(CancellationToken ct)
    {
        // Two loaders may add the same type: the first one added wins.
        foreach (var relationType in _seeds.DistinctBy(x => x.Id))
        {
            ct.ThrowIfCancellationRequested();

            if (_orgRelationService.TryAddRelationType(relationType))
                _logger.LogInformation("Seeded relation type {Name} ({Id})", relationType.Name, relationType.Id);
            else
                _logger.LogDebug("Relation type {Name} ({Id}) exists, left as it is", relationType.Name, relationType.Id);
        }

        return Task.CompletedTask;
    }
}
