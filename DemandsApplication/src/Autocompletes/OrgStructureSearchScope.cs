using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes;

/// <summary>The org structure search as seen from one appointment (the user's current one).</summary>
public class OrgStructureSearchScope
{
	private readonly IOrgStructureSearchService _search;
	private readonly Appointment _holder;

	public OrgStructureSearchScope(IOrgStructureSearchService search, Appointment holder)
	{
		_search = search;
		_holder = holder;
	}

	public Task<List<Appointment>> SearchAppointments(string term) => Search(term, _search.SearchActiveAppointments);

	public Task<List<Employee>> SearchEmployees(string term) => Search(term, _search.SearchEmployees);

	public Task<List<OrgUnit>> SearchOrgUnits(string term) => Search(term, _search.SearchOrgUnits);

	/// <summary>
	/// Finds by the term and by the term retyped in the other keyboard layout, so the queries' own
	/// layout-tolerant term filter has the items to keep.
	/// </summary>
	private async Task<List<T>> Search<T>(string term, Func<string, Appointment, Task<List<T>>> search)
	{
		var found = await search(term ?? string.Empty, _holder);
		var switched = KeyboardLayout.Switch(term);
		return string.IsNullOrWhiteSpace(term) || switched == term
			? found
			: found.Union(await search(switched, _holder)).ToList();
	}
}
