/*
 * Adds receiver approval slots to a document that is approving or implementing. The author may do
 * it, and so may a receiver whose own slot is approved. New slots stay unstarted unless some
 * receiver slot has already started; in that case they go to waiting at once and join the round
 * already under way.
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
/// The author (or a receiver who approved) adds receivers to a document on its way; when the
/// receivers' round has already started, the new ones get it at once.
/// </summary>
public class AddReceiversDocumentAction : DocumentAction<AddReceiversDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State is DocumentState.Approving or DocumentState.Implementing
        && (DocumentWorkflow.IsAuthor(document, profile)
            || document.GetReceiverApprovementSlots().Any(x => x.IsApproved() && x.Owner == profile?.Appointment));

    protected override void FillBlank(AddReceiversDocumentCommand command) =>
        command.ExistingReceivers = command.Document.GetReceiverApprovementSlots().Select(x => x.Owner).ToList();

    protected override void Validate(AddReceiversDocumentCommand command)
    {
        var existing = command.Document.GetReceiverApprovementSlots().Select(x => x.Owner).ToHashSet();
        Require(command.Receivers.Any(), "Не указаны получатели");
        // A null entry, or one who already has a receiver slot, fails the whole command. Repeats
        // within the command itself pass here and are merged by Distinct in Execute.
        Require(command.Receivers.All(x => x != null && !existing.Contains(x)), "Сотрудник уже является получателем");
    }

    protected override void Execute(AddReceiversDocumentCommand command)
    {
        var document = command.Document;
        // This is read once, before the loop, so each new slot is judged by the receiver slots
        // that were there when the command arrived.
        var receiversStarted = document.GetReceiverApprovementSlots().Any(x => x.IsStarted());
        foreach (var receiver in command.Receivers.Distinct())
        {
            var slot = document.AddReceiverApprovementSlot(receiver);
            slot.CreateTime = SystemTime.Now;
            command.NewApprovementSlots.Add(slot);
            if (receiversStarted)
            {
                slot.ApprovementState = ApprovementState.Waiting;
                slot.StartDate = SystemTime.Now;
                command.StartedApprovementSlots.Add(slot);
            }
        }
        // No new slot is approved yet, waiting or not, so UpdateState sets the state to Approving,
        // even for a document that was implementing.
        DocumentWorkflow.UpdateState(document);
    }
}
