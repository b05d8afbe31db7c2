namespace Demands.Application.Autocompletes.Appointments;

/// <summary>
/// Searches the appointments a document of the given type can be addressed to: any active
/// appointment in the org structure visible to the user.
/// </summary>
public class DocumentReceiverAutocompleteQuery : AppointmentAutocompleteQuery
{
	/// <summary>The type of the document being addressed; empty for any type.</summary>
	public Guid DocumentTypeId { get; set; }
}
