using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// Filling a document in: its text and fields, and who approves it (outer approvers in their
/// order, receivers). Slots that have not started are replaced by the command's lists.
/// </summary>
public abstract class EditBaseDocumentAction<TCommand> : DocumentAction<TCommand> where TCommand : EditBaseDocumentCommand, new()
{
    protected override void FillBlank(TCommand command)
    {
        var document = command.Document;
        command.DocumentType = document.Type;
        command.Title = document.Title;
        command.Text = document.Text;
        command.Deadline = document.Deadline;
        command.CustomFields = new Dictionary<string, object>(document.CustomFields);
        command.OuterApprovers = document.GetOuterApprovementSlots()
            .Select((x, i) => new DocumentApprover { Appointment = x.Owner, Purpose = x.Purpose, Order = i, IsReadOnly = x.IsStarted() })
            .ToList();
        command.Receivers = document.GetReceiverApprovementSlots().Select(x => x.Owner).ToList();
    }

    protected override void Validate(TCommand command)
    {
        Require(command.Deadline == null || command.Deadline.Value.Date >= command.Document.CreateDate.Date,
            "Срок исполнения не может быть раньше даты создания документа");
        Require(command.Receivers.All(x => x != null) && command.OuterApprovers.All(x => x.Appointment != null),
            "Не указан сотрудник");
        Require(command.Receivers.Select(x => x.Id).Distinct().Count() == command.Receivers.Count, "Получатель указан дважды");
        Require(command.OuterApprovers.Select(x => x.Appointment.Id).Distinct().Count() == command.OuterApprovers.Count,
            "Согласующий указан дважды");
    }

    protected override void Execute(TCommand command)
    {
        var document = command.Document;
        document.Title = command.Title?.Trim();
        document.Text = command.Text;
        document.Deadline = command.Deadline;
        foreach (var (key, value) in command.CustomFields)
            document.CustomFields[key] = value;

        // Outer approvers: the started ones stay, the others follow the command's list and order.
        foreach (var slot in document.GetOuterApprovementSlots().Where(x => !x.IsStarted()).ToList())
            document.Approvement.Remove(slot);
        var kept = document.GetOuterApprovementSlots().Select(x => x.Owner).ToHashSet();
        foreach (var approver in command.OuterApprovers.OrderBy(x => x.Order).Where(x => !kept.Contains(x.Appointment)))
            document.AddOuterApprovementSlot(approver.Appointment).CreateTime = SystemTime.Now;

        // Receivers likewise.
        foreach (var slot in document.GetReceiverApprovementSlots().Where(x => !x.IsStarted()).ToList())
            document.Approvement.Remove(slot);
        var keptReceivers = document.GetReceiverApprovementSlots().Select(x => x.Owner).ToHashSet();
        foreach (var receiver in command.Receivers.Where(x => !keptReceivers.Contains(x)))
            document.AddReceiverApprovementSlot(receiver).CreateTime = SystemTime.Now;

        foreach (var implementationSlot in document.Implementation.Where(x => x.ImplementationState == ImplementationState.NotStarted))
            implementationSlot.Deadline = document.Deadline;
    }
}
