namespace Demands.Application.Autocompletes.Appointments;

/// <summary>
/// Searches the inner approvers of a document (employees of the author's organization): vacant
/// appointments cannot approve.
/// </summary>
public class DocumentInnerEmployeeApproverAutocompleteQuery : AppointmentAutocompleteQuery
{
	protected override void SetUnavailable(ICollection<AutocompleteItem<Demands.Core.Model.Organization.Appointment>> items)
	{
		base.SetUnavailable(items);
		var organization = Profile?.Appointment?.OrgUnit?.GetOrganization();
		items.Where(x => x.Value.Employee == null).ForEach(x => x.SetUnavailable("Должность вакантна"));
		if (organization != null)
			items.Where(x => x.Value.OrgUnit?.GetOrganization() != organization).ForEach(x => x.SetUnavailable("Сотрудник другой организации"));
	}
}
