/*
 * An employee autocomplete for impersonation: the base availability rules apply, then every fired
 * employee is marked unavailable.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application.Autocompletes;
using Demands.Application.Autocompletes.Employees;
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.Employees
{
    public class ImpersonationAutocompleteQuery : EmployeeAutocompleteQuery
    {
        protected override void SetUnavailable(ICollection<AutocompleteItem<Employee>> items)
        {
            // Calling the base first keeps its restrictions in force.
            base.SetUnavailable(items);

            items.Where(x => x.Value.IsFired).ForEach(x => x.SetUnavailable("Работник уволился"));
        }
    }
}
