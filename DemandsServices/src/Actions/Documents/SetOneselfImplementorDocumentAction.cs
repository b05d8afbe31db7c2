/*
 * Turns a receiver's approved approvement slot into a started implementation slot of his own.
 * GetSlot is the single test used by CanExecute, Validate and Execute, so the slot found at
 * validation is the one Execute builds on. After the new slot is added and started, the document
 * state is recomputed.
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
/// A receiver who approved the document without getting it for implementation takes the work
/// on himself: he gets an implementation slot, already in work.
/// </summary>
public class SetOneselfImplementorDocumentAction : DocumentAction<SetOneselfImplementorDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.Type.AllowImplementation
        && DocumentWorkflow.HasPermission(profile, ProfilePermission.Implementer)
        && GetSlot(document, profile) != null;

    /// <summary>
    /// Proposes the document's deadline, which the user may change or clear before running the
    /// command.
    /// </summary>
    protected override void FillBlank(SetOneselfImplementorDocumentCommand command) =>
        command.Deadline = command.Document.Deadline;

    protected override void Validate(SetOneselfImplementorDocumentCommand command) =>
        Require(GetSlot(command.Document, command.Profile) != null, "Исполнение недоступно");

    protected override void Execute(SetOneselfImplementorDocumentCommand command)
    {
        var document = command.Document;
        var approvementSlot = GetSlot(document, command.Profile);
        var slot = document.AddImplementationSlot(approvementSlot);
        slot.ParentSlot = approvementSlot;
        // A cleared deadline falls back to the document's deadline again.
        slot.Deadline = command.Deadline ?? document.Deadline;
        slot.StartDate = SystemTime.Now;
        // The new slot skips the pending state: it starts at once, with StartDate set to now.
        slot.ImplementationState = ImplementationState.Started;
        command.NewImplementationSlot = slot;
        command.StartedImplementationSlots.Add(slot);
        // Runs after the new slot is started, so the recomputed state takes it into account.
        DocumentWorkflow.UpdateState(document);
    }

    /// <summary>The profile's approved receiver slot that has no implementation yet.</summary>
    private static ApprovementSlot GetSlot(Document document, Profile profile) =>
        document.GetReceiverApprovementSlots().FirstOrDefault(x =>
            x.IsApproved() && profile?.Appointment != null && x.Owner == profile.Appointment && x.GetImplementation() == null);
}
