/*
 * Supplies the seed for the top-managers org group to OrgGroupsSeeder. GetSeed builds a manual
 * group with a fixed id that accepts only post components. It adds two custom search tokens: one
 * matches the appointment manager flag set to true, and one matches the department org unit level.
 * Load adds that single seed and finishes synchronously.
 */
using System.Linq.Expressions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;
using Demands.Core.Model.WellKnown;
using Demands.Infrastructure.DataSeeding;
using OrgStructure.Model;
using OrgStructure.Search;

namespace Demands.Web.DataSeeding;

public class TopManagerSeedLoader : ISeedLoader<OrgGroupsSeeder>
{
	readonly IOrgTokenFactory _orgTokenFactory;

	public TopManagerSeedLoader(IOrgTokenFactory orgTokenFactory)
	{
		_orgTokenFactory = orgTokenFactory;
	}

	/// <summary>
	/// Virtual, so a derived loader can supply a different seed. Load calls it on each run, so each
	/// run builds new objects.
	/// </summary>
	protected virtual OrgGroupsSeeder.OrgGroupSeed GetSeed()
	{
		TokenDefinition directionalOrgTokenDefinition = new(OrgStructureSearchTokens.Appointment.IsManager,
			"Руководство подразделений", null);

		TokenDefinition orgUnitLevelTokenDefinition = new(OrgStructureSearchTokens.Appointment.OrgUnitLevel,
			OrgUnitLevel.Department.GetDisplayName(), null);

		OrgGroupsSeeder.OrgGroupSeed result = new()
		{
			OrgGroup = new OrgGroup
			{
				Id = OrgGroups.TopManagersId,
				Name = "Топ менеджеры",
				Description = "Группа содержит назначения сотрудников, относящихся к топ-менеджменту",
				Type = OrgGroupType.Manual,
				AvailableComponentTypes = [OrgGroupComponentType.Post]
			},
			CustomTokens =
			[
				(_orgTokenFactory.Create(directionalOrgTokenDefinition, true, false, "Руководство подразделений"),
					OrgGroupComponentType.Post),
				(_orgTokenFactory.Create(orgUnitLevelTokenDefinition, OrgUnitLevel.Department, false,
						OrgUnitLevel.Department.GetDisplayName()),
					OrgGroupComponentType.Post)
			]
		};
		return result;
	}

	public Task Load(OrgGroupsSeeder seeder, CancellationToken ct)
	{
		seeder.Add(GetSeed());
		return Task.CompletedTask;
	}
}
