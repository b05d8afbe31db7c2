using Demands.Application.Mobile;
using Demands.Core;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes.Mobile;

/// <summary>
/// Searches whom to acquaint with a document from its card (asked for by the mobile
/// DocumentAcquaintanceAutocompleteQueryMobileDTO): those the document was already sent to for
/// acquaintance are unavailable. Items are returned as mobile data objects.
/// </summary>
public class DocumentAcquaintanceAutocompleteQuery : AppointmentAutocompleteQuery
{
	private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

	public Guid DocumentId { get; set; }

	/// <summary>The implementation slot the acquaintance is sent from; the offer does not depend on it.</summary>
	public Guid? ImplementationSlotId { get; set; }

	protected virtual string TakenComment => "Уже в ознакомлении";

	protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Appointment>> items)
	{
		await base.SetUnavailableAsync(items);

		var taken = GetTaken(await DocumentApi.Get(DocumentId)).ToHashSet();
		items.Where(x => taken.Contains(x.Value)).ForEach(x => x.SetUnavailable(TakenComment));
	}

	protected virtual IEnumerable<Appointment> GetTaken(Document document) => document.Acquaintance.Select(x => x.Owner);

	protected override object Convert(Appointment entity) => entity.ToMobileDTO();
}
