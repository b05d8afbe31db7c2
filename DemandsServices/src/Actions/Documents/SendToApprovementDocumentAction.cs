using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// The author sends his draft (or the corrected document) on its way: it gets its number, the
/// inner chief of the author becomes its first approver, and the first round of approval starts.
/// </summary>
public class SendToApprovementDocumentAction(DocumentNumberProvider numberProvider) : DocumentAction<SendToApprovementDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        DocumentWorkflow.IsDraftOrEditing(document) && DocumentWorkflow.IsAuthor(document, profile);

    protected override void Validate(SendToApprovementDocumentCommand command)
    {
        var document = command.Document;
        Require(!string.IsNullOrWhiteSpace(document.Title), "Не указан заголовок документа");
        Require(document.GetReceiverApprovementSlots().Any() || document.GetOuterApprovementSlots().Any(),
            "Не указаны получатели документа");
    }

    protected override void Execute(SendToApprovementDocumentCommand command)
    {
        var document = command.Document;
        document.Number ??= command.DocumentNumber ?? numberProvider.GetNewNumber();
        command.DocumentNumber = document.Number;

        // A corrected document goes through the whole approval again.
        foreach (var slot in document.Approvement.Where(x => x.ApprovementState is ApprovementState.Rejected or ApprovementState.Waiting))
        {
            slot.ApprovementState = ApprovementState.None;
            slot.Signature = null;
        }

        if (document.GetInnerChiefApprovementSlot() == null && document.Type.GetDefaultInnerChiefApprover(document) is { } chief)
            document.SetInnerChiefApprovementSlot(chief).CreateTime = SystemTime.Now;

        document.State = DocumentState.Approving;
        command.StartedApprovementSlots.AddRange(DocumentWorkflow.StartNextApprovementSlots(document));
    }
}
