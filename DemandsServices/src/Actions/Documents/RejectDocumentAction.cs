/*
 * Lets whoever decides a waiting approval slot reject the document during approval, with a
 * mandatory reason. CanExecute, FillBlank and Validate each test that the slot is waiting and that
 * DocumentWorkflow.IsResponsible holds. Execute marks the chosen slot rejected and signed,
 * optionally attaching a scratch list. It then resets the other waiting slots and sets the
 * document to Rejected.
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
/// The one who decides an approval slot rejects the document: the slot is refused and the
/// document stops; the other waiting slots wait no more.
/// </summary>
public class RejectDocumentAction : DocumentAction<RejectDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State == DocumentState.Approving
        && document.Approvement.Any(x => x.IsWaiting() && DocumentWorkflow.IsResponsible(x, profile));

    protected override void FillBlank(RejectDocumentCommand command) =>
        command.Slot = command.Document.Approvement.FirstOrDefault(x => x.IsWaiting() && DocumentWorkflow.IsResponsible(x, command.Profile));

    protected override void Validate(RejectDocumentCommand command)
    {
        // The pattern binds the slot, so both the waiting test and the responsibility test run on
        // the same non-null instance.
        Require(command.Slot is { } slot && slot.IsWaiting() && DocumentWorkflow.IsResponsible(slot, command.Profile),
            "Этап согласования недоступен");
        Require(!string.IsNullOrWhiteSpace(command.Comment), "Укажите причину отклонения");
    }

    protected override void Execute(RejectDocumentCommand command)
    {
        var document = command.Document;
        command.Slot.ApprovementState = ApprovementState.Rejected;
        command.Slot.Signature = DocumentWorkflow.Sign(command.Profile, command.Comment);
        // A null ScratchList keeps the list the new signature came with.
        if (command.ScratchList != null)
            command.Slot.Signature.ScratchList = command.ScratchList;

        // The other waiting slots go to None, the same state SendToApprovementDocumentAction
        // resets slots to before approval starts again, rather than to Revoked.
        foreach (var slot in document.Approvement.Where(x => x != command.Slot && x.IsWaiting()))
            slot.ApprovementState = ApprovementState.None;
        document.State = DocumentState.Rejected;
    }
}
