/*
 * Lets the author withdraw a document that is approving, implementing or rejected. Execute closes
 * everything still open in one pass: waiting approval slots, open implementation slots with their
 * open delegations, and waiting acquaintance slots. All become Revoked, then the document state is
 * set to Revoked directly. Slots already decided keep their states and signatures.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The author withdraws his document: nothing waits on it any more.</summary>
public class RevokeDocumentAction : DocumentAction<RevokeDocumentCommand>
{
    /// <summary>
    /// The is-pattern binds tighter than &amp;&amp;, so this reads as: the state is one of the
    /// three, and the profile is the author.
    /// </summary>
    public override bool CanExecute(Document document, Profile profile) =>
        document.State is DocumentState.Approving or DocumentState.Implementing or DocumentState.Rejected
        && DocumentWorkflow.IsAuthor(document, profile);

    protected override void Execute(RevokeDocumentCommand command)
    {
        var document = command.Document;
        foreach (var slot in document.Approvement.Where(x => x.IsWaiting()))
            slot.ApprovementState = ApprovementState.Revoked;
        foreach (var slot in document.Implementation.Where(x => x.IsPendingOrStarted()))
        {
            slot.ImplementationState = ImplementationState.Revoked;
            // Only delegations of slots still open are revoked here; delegations under finished
            // slots are left as they are.
            foreach (var delegation in slot.Delegations.Where(x => x.IsPendingOrStarted()))
                delegation.ImplementationState = ImplementationState.Revoked;
        }
        foreach (var slot in document.Acquaintance.Where(x => x.AcquaintanceState == AcquaintanceState.Waiting))
            slot.AcquaintanceState = AcquaintanceState.Revoked;
        document.State = DocumentState.Revoked;
    }
}
