/*
 * Narrows an employee autocomplete for granting document access. After the base rules, it loads
 * the document by DocumentId and marks as unavailable: fired employees, owners of pending
 * approvals, the author, acquaintance participants and employees already on the access list.
 * DocumentId must be set before the query runs, because the document is fetched inside this
 * override.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes.Employees;

public class DocumentAccessReceiverAutocompleteQuery : EmployeeAutocompleteQuery
{
	private IDocumentService DocumentApi => Core.Service<IDocumentService>.GetInstance();
	
	public Guid DocumentId { get; set; }

	protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Employee>> items)
	{
		await base.SetUnavailableAsync(items);
		
		items.Where(x => x.Value.IsFired).ForEach(x => x.SetUnavailable("Работник уволился"));

		var document = await DocumentApi.Get(DocumentId);
		
		// Only approvals still in the Waiting state count. Entries whose Purpose is
		// ReceiverApproving are left out, so this rule does not block their owners.
		var approvers = document.Approvement
			.Where(x => x.Purpose != "ReceiverApproving" && x.ApprovementState == Core.Model.Signatures.ApprovementState.Waiting)
			.Select(x => x.Owner.Employee)
			.ToList();
		
		items.Where(x => approvers.Contains(x.Value)).ForEach(x => x.SetUnavailable("Уже в согласовании"));
		items.Where(x => x.Value == document.AuthorProfile.Employee).ForEach(x => x.SetUnavailable("Уже есть доступ"));
		
		var acquaintees = document.Acquaintance
			.Select(x => x.Owner.Employee)
			.ToList();

		items.Where(x => acquaintees.Contains(x.Value)).ForEach(x => x.SetUnavailable("Уже в ознакомлении"));

		var haveAccess = document
			.GetEmployeeAccessList()
			.Select(x => x.ReceiverEmployee)
			.ToList();
		
		items.Where(x => haveAccess.Contains(x.Value)).ForEach(x => x.SetUnavailable("Уже есть доступ"));
	}
}
