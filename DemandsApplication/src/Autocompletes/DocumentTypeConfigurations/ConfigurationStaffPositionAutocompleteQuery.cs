using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.DocumentTypeConfigurations;

using Appointments;
using View.DTO.DocumentTypeConfigurations.Items;

/// <summary>
/// Запрос для поиска должностей в штатном расписании на странице настроек подбора согласующих.
/// </summary>
public class ConfigurationStaffPositionAutocompleteQuery : AppointmentAutocompleteQuery
{
    /// <summary>
    /// Same source entity as the appointment query, but converted to a staff-position item instead.
    /// </summary>
    protected override object Convert(Appointment entity)
    {
        return new StaffPositionAutocompleteItem(entity);
    }
}
