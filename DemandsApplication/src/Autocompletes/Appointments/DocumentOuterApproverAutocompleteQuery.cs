namespace Demands.Application.Autocompletes.Appointments;

/// <summary>
/// Searches the outer approvers of a document (appointments of other organizations than the
/// author's): vacant appointments cannot approve.
/// </summary>
public class DocumentOuterApproverAutocompleteQuery : AppointmentAutocompleteQuery
{
	protected override void SetUnavailable(ICollection<AutocompleteItem<Demands.Core.Model.Organization.Appointment>> items)
	{
		base.SetUnavailable(items);
		var organization = Profile?.Appointment?.OrgUnit?.GetOrganization();
		items.Where(x => x.Value.Employee == null).ForEach(x => x.SetUnavailable("Должность вакантна"));
		if (organization != null)
			items.Where(x => x.Value.OrgUnit?.GetOrganization() == organization).ForEach(x => x.SetUnavailable("Сотрудник своей организации"));
	}
}
