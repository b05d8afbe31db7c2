/*
 * Narrows appointment suggestions for escalating a document's approval to the signers that the
 * escalation action allows. After the base availability rules run, it loads the document and finds
 * the approval slot by id. It then gets the escalate-sign action for the current profile and marks
 * every suggestion outside that action's potential signers unavailable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands;
using Demands.Application.Autocompletes;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Actions.Documents;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentEscalationApproverAutocompleteQuery : AppointmentAutocompleteQuery
{
    private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

    public Guid DocumentId { get; set; }

    public Guid ApprovementSlotId { get; set; }

    protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Appointment>> items)
    {
        await base.SetUnavailableAsync(items);

        var document = await DocumentApi.Get(DocumentId);
        // Single throws if no slot, or more than one slot, has the given id.
        var slot = document.Approvement.Single(x => x.Id == ApprovementSlotId);
        var action = (IEscalateSignDocumentAction)DocumentApi.GetActionFor<EscalateSignDocumentCommand>(document, Profile);
        var potentialSigners = action.GetPotentialEscalationSigners(slot, Profile);

        items
            .Where(x => !potentialSigners.Contains(x.Value))
            .ForEach(x => x.SetUnavailable("Не является начальником"));
    }
}
