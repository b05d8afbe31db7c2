/*
 * Lets the signer of an open implementation delegation refuse it with a mandatory reason.
 * GetDelegations searches the delegations of every slot for open ones signed by the profile's
 * appointment, and CanExecute, FillBlank and Validate all use it. Execute closes the delegations
 * below it and marks the delegation refused and signed. It touches neither the slot nor the
 * document state.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>A responsible refuses the delegation he was given (with a reason); what he handed on is closed too.</summary>
public class RefuseToImplementResponsibilityDocumentAction : DocumentAction<RefuseToImplementResponsibilityDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) => GetDelegations(document, profile).Any();

    protected override void FillBlank(RefuseToImplementResponsibilityDocumentCommand command)
    {
        command.Delegation = GetDelegations(command.Document, command.Profile).FirstOrDefault();
        command.Slot = command.Delegation?.Slot;
    }

    protected override void Validate(RefuseToImplementResponsibilityDocumentCommand command)
    {
        // Re-running GetDelegations refuses a delegation that is already closed, belongs to
        // someone else or lies outside this document.
        Require(command.Delegation != null && GetDelegations(command.Document, command.Profile).Contains(command.Delegation), "Поручение недоступно");
        Require(!string.IsNullOrWhiteSpace(command.Comment), "Укажите причину отказа");
    }

    protected override void Execute(RefuseToImplementResponsibilityDocumentCommand command)
    {
        // The open delegations below are revoked first, so none stays active under a refused
        // parent.
        foreach (var child in command.Delegation.GetAllChildrenDelegations().Where(x => x.IsPendingOrStarted()))
            child.ImplementationState = ImplementationState.Revoked;
        command.Delegation.ImplementationState = ImplementationState.Refused;
        command.Delegation.Signature = DocumentWorkflow.Sign(command.Profile, command.Comment);
    }

    /// <summary>
    /// Only the delegation must be open here; the state of its slot is not tested, unlike in
    /// MarkAsReadyForImplementDocumentAction.
    /// </summary>
    private static IEnumerable<ImplementationDelegation> GetDelegations(Document document, Profile profile) =>
        document.Implementation.SelectMany(x => x.Delegations)
            .Where(x => x.IsPendingOrStarted() && profile?.Appointment != null && x.Signer == profile.Appointment);
}
