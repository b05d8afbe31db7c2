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

	public Task<List<Appointment>> SearchAppointments(string term) => _search.SearchActiveAppointments(term ?? string.Empty, _holder);

	public Task<List<Employee>> SearchEmployees(string term) => _search.SearchEmployees(term ?? string.Empty, _holder);

	public Task<List<OrgUnit>> SearchOrgUnits(string term) => _search.SearchOrgUnits(term ?? string.Empty, _holder);
}
