/*
 * An employee autocomplete for choosing the absent person in a substitution. The constructor loads
 * the set of substitution responsibles once per query, and each call reuses it. After the base
 * rules, any absentee validation error an employee has becomes their unavailability reason, and
 * fired employees are marked unavailable too.
 */
using Demands.Application.Autocompletes.Employees;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.Autocompletes.Employees;

public sealed class SubstitutionAbsenteeAutocompleteQuery : EmployeeAutocompleteQuery
{
    public SubstitutionAbsenteeAutocompleteQuery(IOrgGroupService orgGroupService)
    {
        _responsibles = orgGroupService.GetSubstitutionResponsibles();
    }


    private readonly IReadOnlySet<Appointment> _responsibles;

    private bool CanBeSubstituted(Appointment appointment)
    {
        return UserService.IsRoleAdmin()
            || appointment.Employee == User.RealEmployee
            || appointment.GetSupervisors().Any(x => x.Employee == User.RealEmployee)
            || _responsibles.Contains(User.Appointment);
    }


    protected override void SetUnavailable(ICollection<AutocompleteItem<Employee>> items)
    {
        base.SetUnavailable(items);

        // Each item is paired with its error so validation runs once per item; a null error means
        // the employee can be chosen.
        items
            .Select(x => (x, x.Value.GetAbsenteeValidationError(UserService, _responsibles)))
            .Where(x => x.Item2 != null)
            .ForEach(x => x.x.SetUnavailable(x.Item2));

        items.Where(x => x.Value.IsFired).ForEach(x => x.SetUnavailable("Сотрудник уволен"));
    }
}
