/*
 * Exposes the document receiver autocomplete under a mobile type name, inheriting its behavior
 * without any change.
 */
using Demands.Application.Autocompletes.Appointments;

namespace Demands.Application.Autocompletes.Mobile;

public class DocumentReceiverAutocompleteMobileQuery : DocumentReceiverAutocompleteQuery
{
}
