using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.WellKnown;

namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Seeds the group of the employees who may use the facsimile collector; an admin adds them as
/// employee components.
/// </summary>
public class FacsimileCollectorsSeedLoader : ISeedLoader<OrgGroupsSeeder>
{
    public Task Load(OrgGroupsSeeder seeder, CancellationToken ct)
    {
        seeder.Add(new OrgGroupsSeeder.OrgGroupSeed
        {
            OrgGroup = new OrgGroup
            {
                Id = OrgGroups.FacsimileCollectorsId,
                Name = "Сборщики факсимиле",
                Description = "Группа содержит сотрудников, собирающих факсимиле сотрудников",
                Type = OrgGroupType.Manual,
                AvailableComponentTypes = [OrgGroupComponentType.Employee],
            }
        });

        return Task.CompletedTask;
    }
}
