/*
 * Moves a pending delegation to started for the person it names as signer, searching every
 * implementation slot of the document. GetDelegations is shared by CanExecute, FillBlank and
 * Validate, so the chosen delegation must still be pending and addressed to the caller when the
 * command runs.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>A responsible takes the delegation he was given in work.</summary>
public class TakeInWorkResponsibilityDocumentAction : DocumentAction<TakeInWorkResponsibilityDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) => GetDelegations(document, profile).Any();

    protected override void FillBlank(TakeInWorkResponsibilityDocumentCommand command)
    {
        command.Delegation = GetDelegations(command.Document, command.Profile).FirstOrDefault();
        // The slot is taken from the delegation so the two always match; both are null when
        // nothing is pending.
        command.Slot = command.Delegation?.Slot;
    }

    protected override void Validate(TakeInWorkResponsibilityDocumentCommand command) =>
        Require(command.Delegation != null && GetDelegations(command.Document, command.Profile).Contains(command.Delegation), "Поручение недоступно");

    protected override void Execute(TakeInWorkResponsibilityDocumentCommand command)
    {
        command.Delegation.ImplementationState = ImplementationState.Started;
        // An earlier start date is kept; only a missing one is set to now.
        command.Delegation.StartDate ??= SystemTime.Now;
    }

    private static IEnumerable<ImplementationDelegation> GetDelegations(Document document, Profile profile) =>
        document.Implementation.SelectMany(x => x.Delegations)
            .Where(x => x.ImplementationState == ImplementationState.Pending && profile?.Appointment != null && x.Signer == profile.Appointment);
}
