using Demands.Application.Autocompletes;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

/// <summary>
/// A staff position picked in a configuration field through the appointment holding it; kept by
/// the staff position id, so it stays valid when another employee takes the position.
/// </summary>
public class StaffPositionAutocompleteItem : AutocompleteItem
{
	public StaffPositionAutocompleteItem()
	{
	}

	public StaffPositionAutocompleteItem(Appointment appointment)
		: base(appointment.StaffPositionId, appointment.ToAutocompleteItem().Title, appointment.ToAutocompleteItem().Subtitle)
	{
	}
}
