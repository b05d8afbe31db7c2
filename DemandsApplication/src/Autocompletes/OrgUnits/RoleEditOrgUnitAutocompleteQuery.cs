/*
 * Restricts org-unit choices when editing a role. After the base rules, it marks units with no
 * boss or an inactive boss appointment as unavailable, along with units outside the middle, top or
 * root set.
 */
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.OrgUnits;

public class RoleEditOrgUnitAutocompleteQuery : OrgUnitAutocompleteQuery
{
	protected override void SetUnavailable(ICollection<AutocompleteItem<OrgUnit>> items)
	{
		base.SetUnavailable(items);
		
		items.Where(x => !x.Value.HasBoss || !x.Value.BossAppointment.IsActive)
			.ForEach(x => x.SetUnavailable("Не назначен начальник"));

		var notBottomOrgUnits = OrgUnitService.GetMiddleOrTop().Union(OrgUnitService.GetRoot()).ToList();
		items.Where(x => !notBottomOrgUnits.Contains(x.Value))
			.ForEach(x => x.SetUnavailable("Только высшие и средние подразделения"));
	}
}
