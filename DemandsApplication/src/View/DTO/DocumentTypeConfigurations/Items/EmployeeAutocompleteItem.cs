using Demands.Application.Autocompletes;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

/// <summary>An employee picked in a configuration field, kept by the employee id.</summary>
public class EmployeeAutocompleteItem : AutocompleteItem
{
	public EmployeeAutocompleteItem()
	{
	}

	public EmployeeAutocompleteItem(Employee employee)
		: base(employee.Id, employee.GetFullName(), employee.ToAutocompleteItem().Subtitle)
	{
	}
}
