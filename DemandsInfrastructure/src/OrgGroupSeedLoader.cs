/*
 * Feeds the OrgGroupsSeeder six automatic org groups whose ids are fixed constants from OrgGroups.
 * The substitution group lists only the Appointment component type and gets no items. The other
 * five take their org-unit items from the current unit tree, either all units or only units of one
 * Type string. GetOrgUnits queries the tree anew for each of those five groups, and all the work
 * is synchronous.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.WellKnown;
using Demands.Infrastructure.DataSeeding;
using Demands.Services;
using static Demands.Infrastructure.DataSeeding.OrgGroupsSeeder;

namespace Demands.Infrastructure;

public class OrgGroupSeedLoader : ISeedLoader<OrgGroupsSeeder>
{
    private IOrgUnitService _orgUnitService;

    public OrgGroupSeedLoader(
        IOrgUnitService orgUnitService
    )
    {
        _orgUnitService = orgUnitService;
    }

    public Task Load(OrgGroupsSeeder seeder, CancellationToken ct)
    {
        // All six seeds go to the seeder in a single Add call. Only the last five set
        // OrgUnitItems, each unit wrapped as an OrgGroupSeedItem with the OrgUnit component type.
        seeder.Add(
        [
            // Группа "Оформляющие приказы об исполнении обязанностей"
            new OrgGroupSeed
            {
                OrgGroup = new OrgGroup
                {
                    Id = OrgGroups.SubstitutionResponsiblesId,
                    Name = "Оформляющие приказы об исполнении обязанностей",
                    Description =
                        "Группа содержит назначения. Участники группы могут оформить замещение на всех сотрудников",
                    Type = OrgGroupType.Auto,
                    AvailableComponentTypes = [OrgGroupComponentType.Appointment],
                }
            },
            // Группа "Все подразделения"
            new OrgGroupSeed
            {
                OrgGroup = new OrgGroup
                {
                    Id = OrgGroups.AllOrgUnitsId,
                    Name = "Все подразделения",
                    Description = "Группа содержит все подразделения для автозаполнения.",
                    Type = OrgGroupType.Auto,
                    AvailableComponentTypes = [OrgGroupComponentType.OrgUnit],
                },
                OrgUnitItems = GetOrgUnits()
                    .Select(o => new OrgGroupSeedItem<OrgUnit>(o, OrgGroupComponentType.OrgUnit)).ToList()
            },
            // Группа "Все департаменты"
            new OrgGroupSeed
            {
                OrgGroup = new OrgGroup
                {
                    Id = OrgGroups.AllDepartmentsId,
                    Name = "Все департаменты",
                    Description = "Группа содержит все департаменты для автозаполнения.",
                    Type = OrgGroupType.Auto,
                    AvailableComponentTypes = [OrgGroupComponentType.OrgUnit],
                },
                OrgUnitItems = GetOrgUnits("Департамент").Select(o => new OrgGroupSeedItem<OrgUnit>(o, OrgGroupComponentType.OrgUnit)).ToList()
            },
            // Группа "Все отделы"
            new OrgGroupSeed
            {
                OrgGroup = new OrgGroup
                {
                    Id = OrgGroups.AllDivisionsId,
                    Name = "Все отделы",
                    Description = "Группа содержит все отделы для автозаполнения.",
                    Type = OrgGroupType.Auto,
                    AvailableComponentTypes = [OrgGroupComponentType.OrgUnit],
                },
                OrgUnitItems = GetOrgUnits("Отдел").Select(o => new OrgGroupSeedItem<OrgUnit>(o, OrgGroupComponentType.OrgUnit)).ToList()
            },
            // Группа "Все цеха"
            new OrgGroupSeed
            {
                OrgGroup = new OrgGroup
                {
                    Id = OrgGroups.AllWorkshopsId,
                    Name = "Все цеха",
                    Description = "Группа содержит все цеха для автозаполнения.",
                    Type = OrgGroupType.Auto,
                    AvailableComponentTypes = [OrgGroupComponentType.OrgUnit],
                },
                OrgUnitItems = GetOrgUnits("Цех").Select(o => new OrgGroupSeedItem<OrgUnit>(o, OrgGroupComponentType.OrgUnit)).ToList()
            },
            // Группа "Управления"
            new OrgGroupSeed
            {
                OrgGroup = new OrgGroup
                {
                    Id = OrgGroups.AllAdministrationsId,
                    Name = "Управления",
                    Description = "Группа содержит все управления для автозаполнения.",
                    Type = OrgGroupType.Auto,
                    AvailableComponentTypes = [OrgGroupComponentType.OrgUnit],
                },
                OrgUnitItems = GetOrgUnits("Администрация").Select(o => new OrgGroupSeedItem<OrgUnit>(o, OrgGroupComponentType.OrgUnit)).ToList()
            },
        ]);
        // Everything above runs synchronously, so an already completed task is returned.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Возвращает список подразделений из дерева.
    /// </summary>
    /// <param name="orgUnitType">Фильтр по типу подразделений. <see cref="OrgUnit.Type"/></param>
    /// <returns>Подразделения из дерева</returns>
    private List<OrgUnit> GetOrgUnits(string? orgUnitType = null)
    {
        // Only units at the Enterprise, Administration or Sub level are kept. Units at any other
        // level are left out even of the unfiltered "all units" group.
        var list = _orgUnitService.GetAll()
            .Where(x => x.Level is OrgUnitLevel.Enterprise or OrgUnitLevel.Administration or OrgUnitLevel.Sub);

        // A null or empty type means no filter. Otherwise the match is exact string equality, so
        // "Отдел" would not match "отдел" or "Отдел " with a trailing space.
        if (!orgUnitType.IsNullOrEmpty())
        {
            list = list.Where(x => x.Type == orgUnitType);
        }

        // The query is materialized here, so each seed holds a snapshot of the tree as it was when
        // Load ran.
        return list.ToList();
    }
}
