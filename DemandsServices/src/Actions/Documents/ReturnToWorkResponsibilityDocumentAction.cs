/*
 * Lets the granter of a delegation send it back to work after it was marked implemented, with a
 * mandatory reason. GetDelegations offers only implemented delegations granted by the profile's
 * appointment on slots still open, and CanExecute, FillBlank and Validate all use it. Execute
 * restarts the delegation, clears its signature and keeps the reason. Slot and document states are
 * untouched.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>Whoever gave a delegation returns it to work after it was reported done (with a reason).</summary>
public class ReturnToWorkResponsibilityDocumentAction : DocumentAction<ReturnToWorkResponsibilityDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) => GetDelegations(document, profile).Any();

    protected override void FillBlank(ReturnToWorkResponsibilityDocumentCommand command)
    {
        command.Delegation = GetDelegations(command.Document, command.Profile).FirstOrDefault();
        command.Slot = command.Delegation?.Slot;
    }

    protected override void Validate(ReturnToWorkResponsibilityDocumentCommand command)
    {
        // Re-running the query refuses a delegation that is already restarted, granted by someone
        // else, or on a closed slot.
        Require(command.Delegation != null && GetDelegations(command.Document, command.Profile).Contains(command.Delegation), "Поручение недоступно");
        Require(!string.IsNullOrWhiteSpace(command.Comment), "Укажите причину возврата");
    }

    protected override void Execute(ReturnToWorkResponsibilityDocumentCommand command)
    {
        // Only this delegation restarts; delegations below it that were revoked when it was
        // reported ready stay revoked.
        command.Delegation.ImplementationState = ImplementationState.Started;
        command.Delegation.Signature = null;
        // The reason replaces whatever Comment held before.
        command.Delegation.Comment = command.Comment;
    }

    /// <summary>Implemented delegations given by the profile's appointment, while the slot is still open.</summary>
    private static IEnumerable<ImplementationDelegation> GetDelegations(Document document, Profile profile) =>
        document.Implementation.Where(x => x.IsPendingOrStarted())
            .SelectMany(x => x.Delegations)
            .Where(x => x.ImplementationState == ImplementationState.Implemented && profile?.Appointment != null && x.Granter == profile.Appointment);
}
