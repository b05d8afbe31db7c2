/*
 * Lets the author send an implemented slot back to work with a mandatory reason. GetSlots takes
 * every implemented slot, whoever implemented it, and drives CanExecute, FillBlank and Validate.
 * Execute restarts the slot, clears its signature and sets the document to Implementing directly,
 * without DocumentWorkflow.UpdateState.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The author returns an implemented slot to work (the result did not do): it starts again.</summary>
public class ReturnToWorkDocumentAction : DocumentAction<ReturnToWorkDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        DocumentWorkflow.IsAuthor(document, profile) && GetSlots(document).Any();

    protected override void FillBlank(ReturnToWorkDocumentCommand command) =>
        command.Slot = GetSlots(command.Document).FirstOrDefault();

    protected override void Validate(ReturnToWorkDocumentCommand command)
    {
        // Membership in GetSlots refuses a slot that is not implemented or is not on this
        // document.
        Require(command.Slot != null && GetSlots(command.Document).Contains(command.Slot), "Исполнение не завершено");
        Require(!string.IsNullOrWhiteSpace(command.Comment), "Укажите причину возврата");
    }

    protected override void Execute(ReturnToWorkDocumentCommand command)
    {
        command.Slot.ImplementationState = ImplementationState.Started;
        // With the signature cleared, the next implementation signs the slot afresh.
        command.Slot.Signature = null;
        command.Document.State = DocumentState.Implementing;
    }

    private static IEnumerable<ImplementationSlot> GetSlots(Document document) =>
        document.Implementation.Where(x => x.ImplementationState == ImplementationState.Implemented);
}
