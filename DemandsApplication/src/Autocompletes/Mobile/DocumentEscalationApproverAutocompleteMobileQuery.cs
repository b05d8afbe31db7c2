/*
 * Mobile form of the document escalation approver autocomplete. It inherits all filtering and maps
 * each appointment result to a mobile DTO.
 */
using Demands.Core.Model.Organization;
using Demands.Application.Mobile;
using Demands.Application.Autocompletes.Appointments;

namespace Demands.Application.Autocompletes.Mobile;

public class DocumentEscalationApproverAutocompleteMobileQuery : DocumentEscalationApproverAutocompleteQuery
{
	protected override object Convert(Appointment entity)
	{
		return entity.ToMobileDTO();
	}
}
