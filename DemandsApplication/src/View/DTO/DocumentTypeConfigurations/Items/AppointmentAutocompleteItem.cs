using Demands.Application.Autocompletes;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

/// <summary>An appointment picked in a configuration field, kept by the appointment id.</summary>
public class AppointmentAutocompleteItem : AutocompleteItem
{
	public AppointmentAutocompleteItem()
	{
	}

	public AppointmentAutocompleteItem(Appointment appointment)
		: base(appointment.Id, appointment.ToAutocompleteItem().Title, appointment.ToAutocompleteItem().Subtitle)
	{
	}
}
