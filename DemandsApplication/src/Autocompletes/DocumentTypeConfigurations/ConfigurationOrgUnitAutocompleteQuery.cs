using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.DocumentTypeConfigurations;

using OrgUnits;
using View.DTO.DocumentTypeConfigurations.Items;

/// <summary>
/// Запрос для поиска орг. единиц на странице настроек подбора согласующих.
/// </summary>
public class ConfigurationOrgUnitAutocompleteQuery : OrgUnitAutocompleteQuery
{
    /// <summary>
    /// Wraps the org unit in the DTO used by the approver-selection settings page.
    /// </summary>
    protected override object Convert(OrgUnit entity)
    {
        return new OrgUnitAutocompleteItem(entity);
    }
}
