/*
 * GetOwnDelegations finds the profile's open delegations on open slots. CanExecute uses it to
 * offer the action, and FillBlank takes the first match and fills Slot from it. Execute revokes
 * the open delegations below the reported one, records them in RemovedDelegations and signs the
 * delegation. AutoImplement then walks up the chain of granters, signing each level whose
 * remaining delegations are all finished and which asked for auto-implementation.
 */
using Demands.Common;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// A responsible reports his part of an implementation slot as done: his delegation is signed as
/// implemented and what he handed on further, still unfinished, is revoked.
/// </summary>
public class MarkAsReadyForImplementDocumentAction : DocumentAction<MarkAsReadyForImplementDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        GetOwnDelegations(document, profile).Any();

    protected override void FillBlank(MarkAsReadyForImplementDocumentCommand command)
    {
        var delegation = GetOwnDelegations(command.Document, command.Profile).FirstOrDefault();
        command.Delegation = delegation;
        command.Slot = delegation?.Slot;
    }

    protected override void Validate(MarkAsReadyForImplementDocumentCommand command)
    {
        Require(command.Delegation != null, "Не указано поручение");
        Require(command.Delegation.IsPendingOrStarted(), "Поручение уже завершено");
        Require(command.Delegation.Signer == command.Profile.Appointment, "Поручение назначено другому сотруднику");
    }

    protected override void Execute(MarkAsReadyForImplementDocumentCommand command)
    {
        var delegation = command.Delegation;
        // A Slot already set in the command is kept; the delegation's own slot is only a fallback.
        command.Slot ??= delegation.Slot;

        // Each still-open delegation returned by GetAllChildrenDelegations is revoked and
        // recorded, so callers learn which delegations disappeared.
        foreach (var child in delegation.GetAllChildrenDelegations().Where(x => x.IsPendingOrStarted()))
        {
            child.ImplementationState = ImplementationState.Revoked;
            command.RemovedDelegations.Add(child);
        }

        // This must be Implemented before AutoImplement runs, because the sibling check counts
        // this delegation among the siblings.
        delegation.ImplementationState = ImplementationState.Implemented;
        delegation.Signature = command.Profile.GetSignature(command.Comment);

        AutoImplement(command, delegation);
    }

    /// <summary>
    /// Whoever handed the work on with auto-implementation is done once all his responsibles are:
    /// his delegation (or, at the top, the slot) is then signed as implemented too.
    /// </summary>
    private static void AutoImplement(MarkAsReadyForImplementDocumentCommand command, ImplementationDelegation delegation)
    {
        var slot = delegation.Slot ?? command.Slot;
        var granter = delegation.GranterDelegation;
        // Siblings share the same granter delegation, which is null for delegations given straight
        // on the slot. Revoked ones are excluded so they do not block completion. Example: A gave
        // work to B and C, and C was revoked. When B reports ready, B is the only sibling and it
        // is finished, so A's level may complete.
        var siblings = slot.Delegations
            .Where(x => x.GranterDelegation == granter && x.ImplementationState != ImplementationState.Revoked)
            .ToList();
        if (siblings.Any(x => x.IsPendingOrStarted()))
            return;

        if (granter == null)
        {
            // The slot closes only if it asked for auto-implementation and is still open; a slot
            // already implemented, refused or revoked stays as it is.
            if (!slot.AutoImplement || !slot.IsPendingOrStarted())
                return;
            slot.ImplementationState = ImplementationState.Implemented;
            slot.Signature = command.Profile.GetSignature(command.Comment);
            DocumentWorkflow.UpdateState(command.Document);
            return;
        }

        if (!granter.AutoImplement || !granter.IsPendingOrStarted())
            return;
        granter.ImplementationState = ImplementationState.Implemented;
        granter.Signature = command.Profile.GetSignature(command.Comment);
        // Recurses one level up. The walk stops at the first granter without AutoImplement, or at
        // one already closed.
        AutoImplement(command, granter);
    }

    /// <summary>
    /// A null profile or appointment yields nothing. Delegations on closed slots are skipped even
    /// if they are still marked open.
    /// </summary>
    private static IEnumerable<ImplementationDelegation> GetOwnDelegations(Document document, Profile profile) =>
        profile?.Appointment == null
            ? Enumerable.Empty<ImplementationDelegation>()
            : document.Implementation
                .Where(x => x.IsPendingOrStarted())
                .SelectMany(x => x.Delegations)
                .Where(x => x.Signer == profile.Appointment && x.IsPendingOrStarted());
}
