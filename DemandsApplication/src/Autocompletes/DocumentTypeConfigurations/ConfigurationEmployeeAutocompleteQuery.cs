using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.DocumentTypeConfigurations;

using Employees;
using View.DTO.DocumentTypeConfigurations.Items;

/// <summary>
/// Запрос для поиска сотрудников на странице настроек подбора согласующих.
/// </summary>
public class ConfigurationEmployeeAutocompleteQuery : EmployeeAutocompleteQuery
{
    /// <summary>
    /// Wraps the employee in the DTO used by the approver-selection settings page.
    /// </summary>
    protected override object Convert(Employee entity)
    {
        return new EmployeeAutocompleteItem(entity);
    }
}
