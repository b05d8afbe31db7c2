/*
 * Marks an implementation slot done. CanExecute, FillBlank and Validate share the CanImplement
 * test, so offering a slot, defaulting it and accepting it follow one rule. Execute revokes the
 * slot's open delegations and signs the slot. It then adds the slot's verification slot, if any,
 * to StartedVerificationSlots and has DocumentWorkflow.UpdateState recompute the document state.
 */
using Demands.Common;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// The owner of an implementation slot (or a responsible allowed to) signs it as implemented;
/// delegations still open are revoked and a verification slot of the slot, if any, starts.
/// </summary>
public class ImplementDocumentAction : DocumentAction<ImplementDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.Implementation.Any(x => CanImplement(x, profile?.Appointment));

    /// <summary>
    /// A null profile or appointment leaves Slot null, which Validate then rejects.
    /// </summary>
    protected override void FillBlank(ImplementDocumentCommand command) =>
        command.Slot = command.Document.Implementation.FirstOrDefault(x => CanImplement(x, command.Profile?.Appointment));

    protected override void Validate(ImplementDocumentCommand command)
    {
        Require(command.Slot != null, "Не указано исполнение");
        // Re-checks the slot given in the command, refusing one already closed or owned by someone
        // else.
        Require(CanImplement(command.Slot, command.Profile.Appointment), "Исполнение недоступно");
    }

    protected override void Execute(ImplementDocumentCommand command)
    {
        var slot = command.Slot;
        foreach (var delegation in slot.Delegations.Where(x => x.IsPendingOrStarted()))
            delegation.ImplementationState = ImplementationState.Revoked;

        slot.ImplementationState = ImplementationState.Implemented;
        slot.Signature = command.Profile.GetSignature(command.Comment);

        var verification = slot.GetVerificationSlot();
        if (verification != null)
            command.StartedVerificationSlots.Add(verification);

        DocumentWorkflow.UpdateState(command.Document);
    }

    /// <summary>
    /// The appointment must be non-null and the slot open, and the appointment must own the slot or
    /// sign an open delegation on it with AllowImplement; other responsibles report through
    /// MarkAsReadyForImplementDocumentAction.
    /// </summary>
    private static bool CanImplement(ImplementationSlot slot, Appointment appointment) =>
        appointment != null && slot.IsPendingOrStarted()
        && (slot.Owner == appointment
            || slot.Delegations.Any(x => x.Signer == appointment && x.AllowImplement && x.IsPendingOrStarted()));
}
