/*
 * Changes one deadline per call, and what the command carries picks which: a delegation first,
 * else an implementation slot, else the document itself together with its slots that have not
 * started. CanExecute decides who is offered the action. Validate checks the date and, for a
 * delegation or a slot, the caller's role. Execute then writes the change, making the same choice
 * in the same order.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// The author sets the deadline of an implementation slot (the owner of a slot, of a delegation
/// he made); without a slot, the document's own deadline and that of its unstarted slots.
/// </summary>
public class SetDeadlineDocumentAction : DocumentAction<SetDeadlineDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        profile?.Appointment != null
        && document.State is not (DocumentState.Rejected or DocumentState.Revoked or DocumentState.Deleted or DocumentState.Implemented)
        && (DocumentWorkflow.IsAuthor(document, profile)
            || document.Implementation.Any(x => x.IsPendingOrStarted() && x.Owner == profile.Appointment));

    protected override void Validate(SetDeadlineDocumentCommand command)
    {
        var profile = command.Profile;
        // A null deadline is allowed and clears the deadline; only the date part is compared, so a
        // deadline of today at any hour passes.
        Require(command.NewDeadline == null || command.NewDeadline.Value.Date >= SystemTime.Today, "Срок не может быть в прошлом");
        // The delegation is tested before the slot, as in Execute, so a command carrying both is
        // handled as a delegation change.
        if (command.ImplementationDelegation != null)
            Require(command.ImplementationDelegation.Granter == profile.Appointment, "Срок поручения устанавливает тот, кто его дал");
        else if (command.ImplementationSlot != null)
            Require(DocumentWorkflow.IsAuthor(command.Document, profile), "Срок исполнения устанавливает автор документа");
    }

    protected override void Execute(SetDeadlineDocumentCommand command)
    {
        var document = command.Document;
        if (command.ImplementationDelegation != null)
        {
            command.ImplementationDelegation.Deadline = command.NewDeadline;
        }
        else if (command.ImplementationSlot != null)
        {
            command.ImplementationSlot.Deadline = command.NewDeadline;
        }
        else
        {
            document.Deadline = command.NewDeadline;
            // Slots that have already started or finished keep the deadline they had.
            foreach (var slot in document.Implementation.Where(x => x.ImplementationState == ImplementationState.NotStarted))
                slot.Deadline = command.NewDeadline;
        }
    }
}
