/*
 * Appointment autocomplete query with no overrides; it behaves exactly like its base query.
 */
namespace Demands.Application.Autocompletes.Appointments;

public class TaskImplementorAutocompleteQuery : AppointmentAutocompleteQuery
{
   
}
