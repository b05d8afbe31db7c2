/*
 * Queues one organization group seed with the seeder. The group is a singleton with a fixed
 * well-known Id, a Russian name and description, and documents as its only allowed component type.
 */
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.WellKnown;

namespace Demands.Infrastructure.DataSeeding;

public class DownloadingRestrictiveDocumentsSeedLoader : ISeedLoader<OrgGroupsSeeder>
{
    public Task Load(OrgGroupsSeeder seeder, CancellationToken ct)
    {
        var orgGroup = new OrgGroupsSeeder.OrgGroupSeed
        {
            OrgGroup = new OrgGroup
            {
                Id = OrgGroups.DownloadingRestrictiveDocumentsId,
                Name = "Группа доступа к скачиванию документов ограниченного распространения",
                Description = "Группа содержит сотрудников, имеющих доступ к скачиванию документов ограниченного распространения",
                Type = OrgGroupType.Singleton,
                AvailableComponentTypes = [OrgGroupComponentType.Document],
            }
        };
        
        // The method only adds the seed to the seeder and awaits nothing, so it finishes
        // synchronously.
        seeder.Add(orgGroup);
        
        return Task.CompletedTask;
    }
}
