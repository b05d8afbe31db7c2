using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.DocumentTypeConfigurations;

using View.DTO.DocumentTypeConfigurations.Items;
using Appointments;

/// <summary>
/// Запрос для поиска должностей на странице настроек подбора согласующих.
/// </summary>
public class ConfigurationAppointmentAutocompleteQuery : AppointmentAutocompleteQuery
{
    /// <summary>
    /// Wraps the appointment in the DTO used by the approver-selection settings page.
    /// </summary>
    protected override object Convert(Appointment entity)
    {
        return new AppointmentAutocompleteItem(entity);
    }
}
