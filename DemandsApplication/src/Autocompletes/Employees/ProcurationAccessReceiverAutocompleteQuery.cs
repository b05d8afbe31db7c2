/*
 * An employee autocomplete for procuration access receivers that adds nothing to the inherited
 * behaviour.
 */
using Demands.Application.Autocompletes.Employees;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Employees
{
    sealed class ProcurationAccessReceiverAutocompleteQuery : EmployeeAutocompleteQuery
    {
    }
}
