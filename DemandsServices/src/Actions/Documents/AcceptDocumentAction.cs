/*
 * Approves the waiting approval slots that the profile now decides, by signing them. The
 * CanExecute check, the blanks and validation all rest on GetSlots, which returns the waiting
 * slots whose responsible appointment is the profile's. Execute signs the slot and then calls
 * DocumentWorkflow in a set order: it starts a receiver's implementation, opens the next approval
 * round and recomputes the document state. The slots started along the way are reported on the
 * command.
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
/// The one who decides an approval slot approves (signs) it. When the author's side has approved,
/// the receivers get the document; a receiver who approves gets it for implementation.
/// </summary>
public class AcceptDocumentAction : DocumentAction<AcceptDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State == DocumentState.Approving && GetSlots(document, profile).Any();

    protected override void FillBlank(AcceptDocumentCommand command) =>
        command.Slot = GetSlots(command.Document, command.Profile).FirstOrDefault();

    /// <summary>One blank per slot the profile decides, so each can be signed on its own.</summary>
    public override IEnumerable<Core.Model.Commands.DocumentCommand> CreateBlanks(Document document, Profile profile, bool useDrafts)
    {
        // Drafts are matched to slots by reference. A slot without a draft gets a fresh command,
        // and drafts for slots that are no longer waiting are dropped.
        var drafts = useDrafts ? document.GetCommandDrafts<AcceptDocumentCommand>(profile) : new List<AcceptDocumentCommand>();
        foreach (var slot in GetSlots(document, profile))
            yield return drafts.FirstOrDefault(x => x.Slot == slot) ?? new AcceptDocumentCommand { Document = document, Profile = profile, Slot = slot };
    }

    protected override void Validate(AcceptDocumentCommand command)
    {
        Require(command.Slot != null, "Не указан этап согласования");
        // The slot named by the command is checked again by the same rules GetSlots uses. A
        // digital signature is needed only when the slot demands one.
        Require(command.Slot.IsWaiting(), "Этап согласования не ожидает решения");
        Require(DocumentWorkflow.IsResponsible(command.Slot, command.Profile), "Решение по этапу принимает другой сотрудник");
        Require(!command.Slot.DigitalSignatureRequired || !string.IsNullOrEmpty(command.DigitalSignature),
            "Требуется электронная подпись");
    }

    protected override void Execute(AcceptDocumentCommand command)
    {
        var document = command.Document;
        var slot = command.Slot;
        slot.ApprovementState = ApprovementState.Approved;
        slot.Signature = DocumentWorkflow.Sign(command.Profile, command.Comment, command.Procuration);
        if (command.ScratchList != null)
            slot.Signature.ScratchList = command.ScratchList;

        // StartImplementation returns null for a slot that is not a receiver's, or when the type
        // allows no implementation, so only a receiver's approval adds an implementation slot.
        if (DocumentWorkflow.StartImplementation(document, slot) is { } implementation)
            command.StartedImplementationSlots.Add(implementation);

        // This runs after the slot is marked approved, so approving the last slot on the author's
        // side starts the receivers' slots here.
        command.StartedApprovementSlots.AddRange(DocumentWorkflow.StartNextApprovementSlots(document));
        // UpdateState comes last so that it sees the new approval and the slots just started.
        DocumentWorkflow.UpdateState(document);
    }

    private static IEnumerable<ApprovementSlot> GetSlots(Document document, Profile profile) =>
        document.Approvement.Where(x => x.IsWaiting() && DocumentWorkflow.IsResponsible(x, profile));
}
