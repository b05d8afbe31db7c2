using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes.Appointments;

/// <summary>
/// Searches who can be asked to preapprove a document before the owner of its approvement slot
/// signs: neither the slot owner, nor the author, nor anyone already preapproving in the slot.
/// </summary>
public class DocumentPreapproverAutocompleteQuery : AppointmentAutocompleteQuery
{
	private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

	public Guid DocumentId { get; set; }

	public Guid ApprovementSlotId { get; set; }

	protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Appointment>> items)
	{
		await base.SetUnavailableAsync(items);

		var document = await DocumentApi.Get(DocumentId);
		var slot = document?.Approvement.SingleOrDefault(x => x.Id == ApprovementSlotId);
		if (slot == null)
			return;

		items.Where(x => x.Value == slot.Owner).ForEach(x => x.SetUnavailable("Владелец этапа согласования"));
		items.Where(x => x.Value == document.AuthorProfile?.Appointment).ForEach(x => x.SetUnavailable("Автор документа"));

		var preapprovers = (slot.Preapprovement ?? new()).Select(x => x.Owner).ToHashSet();
		items.Where(x => preapprovers.Contains(x.Value)).ForEach(x => x.SetUnavailable("Уже в предсогласовании"));
		items.Where(x => x.Value.Employee == null).ForEach(x => x.SetUnavailable("Должность вакантна"));
	}
}
