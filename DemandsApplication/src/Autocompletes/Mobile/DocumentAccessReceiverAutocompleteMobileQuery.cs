/*
 * Mobile form of the document access receiver autocomplete. It keeps every availability rule and
 * returns each employee as a detailed mobile DTO.
 */
using Demands.Core.Model.Organization;
using Demands.Application.Mobile;
using Demands.Application.Autocompletes.Employees;

namespace Demands.Application.Autocompletes.Mobile;

public class DocumentAccessReceiverAutocompleteMobileQuery : DocumentAccessReceiverAutocompleteQuery
{
	protected override object Convert(Employee entity)
	{
		return entity.ToDetailsMobileDTO();
	}
}
