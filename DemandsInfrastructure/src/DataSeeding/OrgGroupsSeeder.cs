using Cyriren.SearchEngine;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;
using Demands.Services;
using Microsoft.Extensions.Logging;
using OrgStructure.Search;

namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Makes sure the system org groups exist. Seed loaders add the groups (<see cref="Add(OrgGroupSeed)"/>),
/// then <see cref="Seed"/> writes them: a missing group is created; an automatic group
/// (<see cref="OrgGroupType.Auto"/>) is rewritten with its current components, since its members
/// follow the org structure; any other existing group is left as users edited it.
/// </summary>
public class OrgGroupsSeeder
{
    private const string OrgUnitTokenDisplayName = "Подразделение (с вложенными)";

    private readonly IOrgGroupService _orgGroupService;
    private readonly ILogger<OrgGroupsSeeder> _logger;
    private readonly List<OrgGroupSeed> _seeds = new();

    /// <remarks>
    /// The component and relation services are taken for loaders of groups made of relations; the
    /// groups seeded now are made of tokens only.
    /// </remarks>
    public OrgGroupsSeeder(
        IOrgGroupService orgGroupService,
        IOrgGroupComponentService orgGroupComponentService,
        IOrgRelationService orgRelationService,
        ILogger<OrgGroupsSeeder> logger)
    {
        _orgGroupService = orgGroupService;
        _logger = logger;
    }

    public void Add(OrgGroupSeed seed) => _seeds.Add(seed);

    public void Add(IEnumerable<OrgGroupSeed> seeds) => _seeds.AddRange(seeds);

    public async Task Seed(CancellationToken ct)
    {
        foreach (var seed in _seeds)
        {
            ct.ThrowIfCancellationRequested();

            var orgGroup = seed.OrgGroup;
            orgGroup.Components = GetComponents(seed);

            if (!_orgGroupService.Exists(orgGroup.Id))
            {
                _logger.LogInformation("Seeding org group {Name} ({Id})", orgGroup.Name, orgGroup.Id);
                await _orgGroupService.Create(orgGroup);
            }
            else if (orgGroup.Type == OrgGroupType.Auto)
            {
                _logger.LogInformation("Updating automatic org group {Name} ({Id})", orgGroup.Name, orgGroup.Id);
                await _orgGroupService.Edit(orgGroup);
            }
            else
            {
                _logger.LogDebug("Org group {Name} ({Id}) exists, left as it is", orgGroup.Name, orgGroup.Id);
            }
        }
    }

    /// <summary>
    /// One component per seeded org unit (the unit with the units below it), and one component per
    /// component type for the custom tokens, which must all match.
    /// </summary>
    private static List<OrgGroupComponent> GetComponents(OrgGroupSeed seed)
    {
        var definition = new TokenDefinition(OrgStructureSearchTokens.OrgUnit.OrgUnitAndAncestors, OrgUnitTokenDisplayName);
        var components = seed.OrgUnitItems
            .Select(x => new OrgGroupComponent
            {
                Type = x.ComponentType,
                Tokens = [new OrgToken(SearchEngine.GenerateValueId(x.Item.Id), definition, false, x.Item.Name)]
            })
            .ToList();

        components.AddRange(seed.CustomTokens
            .GroupBy(x => x.ComponentType)
            .Select(x => new OrgGroupComponent { Type = x.Key, Tokens = x.Select(t => t.Token).ToList() }));

        return components;
    }

    /// <summary>A system group to seed with what it is made of.</summary>
    public class OrgGroupSeed
    {
        public OrgGroup OrgGroup { get; set; }

        public List<OrgGroupSeedItem<OrgUnit>> OrgUnitItems { get; set; } = new();

        public List<(OrgToken Token, OrgGroupComponentType ComponentType)> CustomTokens { get; set; } = new();
    }

    /// <summary>An object of the org structure the group is made of, as a component of the type.</summary>
    public class OrgGroupSeedItem<T>(T item, OrgGroupComponentType componentType)
    {
        public T Item { get; } = item;

        public OrgGroupComponentType ComponentType { get; } = componentType;
    }
}
