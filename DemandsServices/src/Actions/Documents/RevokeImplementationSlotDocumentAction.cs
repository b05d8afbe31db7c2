/*
 * Lets the author revoke one open implementation slot. FillBlank defaults to the first open slot
 * in document order, and Validate requires only that the chosen slot is still open. Execute
 * revokes the slot's open delegations, then revokes and signs the slot itself before recomputing
 * the document state.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The author calls an implementation slot off: it and its delegations are revoked.</summary>
public class RevokeImplementationSlotDocumentAction : DocumentAction<RevokeImplementationSlotDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        DocumentWorkflow.IsAuthor(document, profile) && document.Implementation.Any(x => x.IsPendingOrStarted());

    protected override void FillBlank(RevokeImplementationSlotDocumentCommand command) =>
        command.Slot = command.Document.Implementation.FirstOrDefault(x => x.IsPendingOrStarted());

    /// <summary>
    /// The slot is not matched to the profile, so the author may revoke any open slot of the
    /// document.
    /// </summary>
    protected override void Validate(RevokeImplementationSlotDocumentCommand command) =>
        Require(command.Slot != null && command.Slot.IsPendingOrStarted(), "Исполнение уже завершено");

    protected override void Execute(RevokeImplementationSlotDocumentCommand command)
    {
        foreach (var delegation in command.Slot.Delegations.Where(x => x.IsPendingOrStarted()))
            delegation.ImplementationState = ImplementationState.Revoked;
        command.Slot.ImplementationState = ImplementationState.Revoked;
        command.Slot.Signature = DocumentWorkflow.Sign(command.Profile, command.Comment);
        // The new document state, even when the last open slot goes, is left to UpdateState;
        // RefuseToImplementDocumentAction instead sets RefusedToImplement itself.
        DocumentWorkflow.UpdateState(command.Document);
    }
}
