/*
 * Lets the author move the deadline of an implementation slot that is pending or started.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The author changes the deadline of an unfinished implementation slot.</summary>
public class EditImplementationSlotDocumentAction : DocumentAction<EditImplementationSlotDocumentCommand>
{
    public override bool CanExecute(Document document, Profile profile) =>
        DocumentWorkflow.IsAuthor(document, profile) && document.Implementation.Any(x => x.IsPendingOrStarted());

    protected override void FillBlank(EditImplementationSlotDocumentCommand command)
    {
        // The blank starts from the first unfinished slot and its current deadline, or none when
        // no slot is unfinished.
        command.Slot = command.Document.Implementation.FirstOrDefault(x => x.IsPendingOrStarted());
        command.Deadline = command.Slot?.Deadline;
    }

    protected override void Validate(EditImplementationSlotDocumentCommand command)
    {
        Require(command.Slot != null && command.Slot.IsPendingOrStarted(), "Исполнение уже завершено");
        // A null deadline clears it. Otherwise only the date is compared, so any time today still
        // passes.
        Require(command.Deadline == null || command.Deadline.Value.Date >= SystemTime.Today, "Срок не может быть в прошлом");
    }

    /// <summary>
    /// Only the chosen slot changes; the document's own deadline stays as it is.
    /// </summary>
    protected override void Execute(EditImplementationSlotDocumentCommand command) =>
        command.Slot.Deadline = command.Deadline;
}
