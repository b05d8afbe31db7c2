/*
 * An employee autocomplete that keeps every base availability rule and also marks each fired
 * employee as unavailable, with a message saying the employee has left.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application.Autocompletes;
using Demands.Application.Autocompletes.Employees;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Employees
{
    public class GetEmployeesWithFacsimileAutocompleteQuery : EmployeeAutocompleteQuery
    {
        #region Override

        protected override void SetUnavailable(ICollection<AutocompleteItem<Employee>> items)
        {
            // The base rules run first, so the fired check adds to them instead of replacing them.
            base.SetUnavailable(items);
            items.Where(x => x.Value.IsFired).ForEach(x => x.SetUnavailable("Работник уволился"));
        }

        #endregion
    }
}
