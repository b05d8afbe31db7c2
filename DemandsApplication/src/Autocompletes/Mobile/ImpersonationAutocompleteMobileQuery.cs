/*
 * Mobile form of the impersonation autocomplete. It keeps the base filtering and returns each
 * employee as a detailed mobile DTO.
 */
using Demands.Application.Autocompletes.Employees;
using Demands.Application.Mobile;
using Demands.Core.Model.Organization;

namespace Demands.Application.Autocompletes.Mobile;

public class ImpersonationAutocompleteMobileQuery : ImpersonationAutocompleteQuery
{
	protected override object Convert(Employee entity)
	{
		return entity.ToDetailsMobileDTO();
	}
}
