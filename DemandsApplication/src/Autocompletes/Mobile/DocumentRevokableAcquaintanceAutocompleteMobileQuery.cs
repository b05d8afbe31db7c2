/*
 * Mobile form of the revokable acquaintance autocomplete for a document. It inherits all filtering
 * and maps each appointment result to a mobile DTO.
 */
using Demands.Application.Autocompletes.Appointments;
using Demands.Core.Model.Organization;
using Demands.Application.Mobile;

namespace Demands.Application.Autocompletes.Mobile;

public class DocumentRevokableAcquaintanceAutocompleteMobileQuery : DocumentRevokableAcquaintanceAutocompleteQuery
{
	protected override object Convert(Appointment entity)
	{
		return entity.ToMobileDTO();
	}
}
