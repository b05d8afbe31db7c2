/*
 * Builds org-unit autocomplete groups for multicast announcement receivers. InitializeAsync
 * optionally switches the user's operation profile to ProfileId. GetSourceGroups then splits the
 * active units at Top, Middle or Any level into five titled groups by their Type value, each
 * sorted by Number and then DisplayName.
 */
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.OrgUnits;

public class MulticastAnnouncementReceiversQuery : OrgUnitAutocompleteQuery
{
	public Guid ProfileId { get; set; }

	protected override List<AutocompleteGroup<OrgUnit>> GetSourceGroups()
	{
		return new List<AutocompleteGroup<OrgUnit>>
		{
			new AutocompleteGroup<OrgUnit>
			{
				Title = "Управление", 
				Items = GetExternalOrgUnits()
					.Where(x => x.Type == "Администрация")
					.Select(x => x.ToAutocompleteItem())
					.ToList()
			},
			new AutocompleteGroup<OrgUnit>
			{
				Title = "Все отделы", 
				Items = GetExternalOrgUnits()
					.Where(x => x.Type == "Отдел")
					.Select(x => x.ToAutocompleteItem())
					.ToList()
			},
			new AutocompleteGroup<OrgUnit>
			{
				Title = "Все департаменты", 
				Items = GetExternalOrgUnits()
					.Where(x => x.Type == "Департамент")
					.Select(x => x.ToAutocompleteItem())
					.ToList()
			},
			new AutocompleteGroup<OrgUnit>
			{
				Title = "Все цеха", 
				Items = GetExternalOrgUnits()
					.Where(x => x.Type == "Цех")
					.Select(x => x.ToAutocompleteItem())
					.ToList()
			},
			new AutocompleteGroup<OrgUnit>
			{
				Title = "Все внешние бюро", 
				Items = GetExternalOrgUnits()
					.Where(x => x.Type == "Бюро")
					.Select(x => x.ToAutocompleteItem())
					.ToList()
			}
		};
	}
	
	protected override Task InitializeAsync()
	{
		// An empty ProfileId leaves the current operation profile untouched. The method does no
		// asynchronous work and returns an already completed task.
		if (!ProfileId.Equals(Guid.Empty))
		{
			User.SetOperationProfile(ProfileId);
		}
		
		return Task.CompletedTask;
	}

	/// <summary>
	/// Shared source for every group: it drops inactive units and any level other than Top, Middle
	/// or Any. Each group calls it again and filters by exact Type, so a unit whose Type matches
	/// none of the five values appears in no group.
	/// </summary>
	private List<OrgUnit> GetExternalOrgUnits()
	{
		return OrgUnitService.GetAll()
			.Where(x => x.IsActive)
			.Where(x => x.Level is OrgUnitLevel.Top or OrgUnitLevel.Middle or OrgUnitLevel.Any)
			.OrderBy(x => x.Number)
			.ThenBy(x => x.DisplayName)
			.ToList();
	}
}
