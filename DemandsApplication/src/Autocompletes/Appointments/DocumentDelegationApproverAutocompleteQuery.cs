/*
 * Limits approver candidates for delegating a signature to the potential signers reported by the
 * document's delegate-sign action. Those signers are computed for slot ApprovementSlotId and the
 * current Profile. Items outside that set are marked unavailable after the base rules run.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Actions.Documents;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentDelegationApproverAutocompleteQuery : AppointmentAutocompleteQuery
{
    private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

    public Guid DocumentId { get; set; }
    public Guid ApprovementSlotId { get; set; }

    protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Appointment>> items)
    {
        await base.SetUnavailableAsync(items);

        var document = await DocumentApi.Get(DocumentId);
        // Single throws unless exactly one slot has ApprovementSlotId.
        var approvementSlot = document.Approvement.Single(x => x.Id == ApprovementSlotId);
        // The cast throws if the returned action does not implement IDelegateSignDocumentAction.
        var action = (IDelegateSignDocumentAction)DocumentApi.GetActionFor<DelegateSignDocumentCommand>(document, Profile);
        var potentialSigners = action.GetPotentialDelegationSigners(approvementSlot, Profile);
        
        items
            .Where(x => !potentialSigners.Contains(x.Value))
            .ForEach(x => x.SetUnavailable("Не является подчинённым"));
    }
}
