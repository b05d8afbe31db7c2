/*
 * Employee autocomplete is built like the appointment query: it searches by Term in the org
 * structure scope, resolves given ids through the employee service and sends each employee to the
 * client as its view DTO.
 */
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes.Employees;

/// <summary>Searches employees in the org structure visible from the current appointment.</summary>
public class EmployeeAutocompleteQuery : EntityAutocompleteQuery<Employee>
{
	protected IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

	protected override async Task<List<AutocompleteItem<Employee>>> GetSourceItemsAsync(CancellationToken ct)
		=> (await OrgStructureSearch.SearchEmployees(Term)).Select(x => x.ToAutocompleteItem()).ToList();

	/// <summary>
	/// Unknown ids are skipped, so the result may hold fewer items than there are ids.
	/// </summary>
	protected override Task<IEnumerable<AutocompleteItem<Employee>>> GetItemsByIdsAsync(IReadOnlySet<Guid> ids, CancellationToken ct)
		=> Task.FromResult(ids
			.Select(id => EmployeeService.TryGetEmployee(id, out var employee) ? employee : null)
			.Where(x => x != null)
			.Select(x => x.ToAutocompleteItem()));

	protected override object Convert(Employee entity) => entity.ToViewDTO();
}
