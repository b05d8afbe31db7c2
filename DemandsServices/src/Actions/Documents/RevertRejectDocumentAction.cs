/*
 * Lets the person who rejected an approval slot take the rejection back while the document stands
 * Rejected. GetSlots matches by the RealEmployee behind the signer profile, not by appointment, so
 * any profile with that same RealEmployee qualifies. Execute puts the slot back to Waiting, clears
 * its signature, returns the document to Approving and calls
 * DocumentWorkflow.StartNextApprovementSlots.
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
/// The one who rejected takes his rejection back while the document still stands rejected: his
/// slot waits again and approval goes on.
/// </summary>
public class RevertRejectDocumentAction : DocumentAction<RevertRejectDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State == DocumentState.Rejected && GetSlots(document, profile).Any();

    protected override void FillBlank(RevertRejectDocumentCommand command) =>
        command.Slot = GetSlots(command.Document, command.Profile).FirstOrDefault();

    protected override void Validate(RevertRejectDocumentCommand command) =>
        Require(command.Slot != null && GetSlots(command.Document, command.Profile).Contains(command.Slot), "Отклонение недоступно");

    protected override void Execute(RevertRejectDocumentCommand command)
    {
        var document = command.Document;
        command.Slot.ApprovementState = ApprovementState.Waiting;
        command.Slot.Signature = null;
        document.State = DocumentState.Approving;
        // The returned slots are discarded here, whereas SendToApprovementDocumentAction records
        // them in the command.
        DocumentWorkflow.StartNextApprovementSlots(document);
    }

    /// <summary>
    /// A null signature, signer profile or RealEmployee excludes a slot. A null profile therefore
    /// matches nothing, because the compared RealEmployee must be non-null.
    /// </summary>
    private static IEnumerable<ApprovementSlot> GetSlots(Document document, Profile profile) =>
        document.Approvement.Where(x => x.ApprovementState == ApprovementState.Rejected
                                        && x.Signature?.SignerProfile?.RealEmployee != null
                                        && x.Signature.SignerProfile.RealEmployee == profile?.RealEmployee);
}
