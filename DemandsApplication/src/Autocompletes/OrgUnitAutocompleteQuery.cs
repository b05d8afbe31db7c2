/*
 * Offers org units found by the org structure search for the term as autocomplete items; each
 * chosen unit is sent to the client as its view DTO.
 */
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes;

/// <summary>Searches org units visible from the current appointment.</summary>
public class OrgUnitAutocompleteQuery : EntityAutocompleteQuery<OrgUnit>
{
	protected IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

	protected override async Task<List<AutocompleteItem<OrgUnit>>> GetSourceItemsAsync(CancellationToken ct)
		=> (await OrgStructureSearch.SearchOrgUnits(Term)).Select(x => x.ToAutocompleteItem()).ToList();

	/// <summary>
	/// Resolves ids through the org unit service, not the term search, so units outside the current
	/// results still come back; unknown ids are dropped.
	/// </summary>
	protected override Task<IEnumerable<AutocompleteItem<OrgUnit>>> GetItemsByIdsAsync(IReadOnlySet<Guid> ids, CancellationToken ct)
		=> Task.FromResult(ids
			.Select(id => OrgUnitService.TryGet(id, out var orgUnit) ? orgUnit : null)
			.Where(x => x != null)
			.Select(x => x.ToAutocompleteItem()));

	protected override object Convert(OrgUnit entity) => entity.ToViewDTO();
}
