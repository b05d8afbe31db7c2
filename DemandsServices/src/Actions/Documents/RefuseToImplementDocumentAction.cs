/*
 * Lets the owner of an open implementation slot refuse it with a mandatory reason; GetSlots is the
 * one rule for offering, defaulting and validating the slot. Execute revokes the slot's open
 * delegations and marks the slot refused and signed, then chooses the document state.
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
/// The owner of an implementation slot refuses the work (with a reason): the slot and what he
/// handed on are closed; when nobody implements any more, the document is refused.
/// </summary>
public class RefuseToImplementDocumentAction : DocumentAction<RefuseToImplementDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) => GetSlots(document, profile).Any();

    protected override void FillBlank(RefuseToImplementDocumentCommand command) =>
        command.Slot = GetSlots(command.Document, command.Profile).FirstOrDefault();

    protected override void Validate(RefuseToImplementDocumentCommand command)
    {
        // Checking membership in GetSlots refuses a slot that is closed, owned by someone else or
        // not on this document.
        Require(command.Slot != null && GetSlots(command.Document, command.Profile).Contains(command.Slot), "Исполнение недоступно");
        Require(!string.IsNullOrWhiteSpace(command.Comment), "Укажите причину отказа");
    }

    protected override void Execute(RefuseToImplementDocumentCommand command)
    {
        var document = command.Document;
        var slot = command.Slot;
        foreach (var delegation in slot.Delegations.Where(x => x.IsPendingOrStarted()))
            delegation.ImplementationState = ImplementationState.Revoked;
        slot.ImplementationState = ImplementationState.Refused;
        slot.Signature = DocumentWorkflow.Sign(command.Profile, command.Comment);

        // The list cannot be empty here, because a slot was just refused. Example: slots [Refused,
        // Revoked, Started] leave the state to UpdateState; once the third slot is refused too,
        // the document becomes RefusedToImplement.
        if (document.Implementation.All(x => x.ImplementationState is ImplementationState.Refused or ImplementationState.Revoked))
            document.State = DocumentState.RefusedToImplement;
        else
            DocumentWorkflow.UpdateState(document);
    }

    /// <summary>
    /// Only the slot owner qualifies; responsibles refuse through
    /// RefuseToImplementResponsibilityDocumentAction.
    /// </summary>
    private static IEnumerable<ImplementationSlot> GetSlots(Document document, Profile profile) =>
        document.Implementation.Where(x => x.IsPendingOrStarted() && profile?.Appointment != null && x.Owner == profile.Appointment);
}
