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
/// order, receivers). The slots that have not started follow the command's lists.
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

        // Outer approvers in the command's order, then receivers: see KeepListed.
        KeepListed(document, document.GetOuterApprovementSlots().ToList(),
            command.OuterApprovers.OrderBy(x => x.Order).Select(x => x.Appointment), x => document.AddOuterApprovementSlot(x));
        KeepListed(document, document.GetReceiverApprovementSlots().ToList(), command.Receivers, document.AddReceiverApprovementSlot);

        foreach (var implementationSlot in document.Implementation.Where(x => x.ImplementationState == ImplementationState.NotStarted))
            implementationSlot.Deadline = document.Deadline;
    }

    /// <summary>
    /// The slots follow the listed appointments: started slots stay; an unstarted slot stays (the
    /// same slot, moved to the list's place) while its owner is listed and goes when he is not; a
    /// newly listed appointment gets a new slot.
    /// </summary>
    private static void KeepListed(Document document, List<ApprovementSlot> slots, IEnumerable<Appointment> appointments,
        Func<Appointment, ApprovementSlot> add)
    {
        foreach (var slot in slots.Where(x => !x.IsStarted()))
            document.Approvement.Remove(slot);
        foreach (var appointment in appointments.Where(x => !slots.Any(s => s.IsStarted() && s.Owner == x)))
        {
            var kept = slots.FirstOrDefault(x => !x.IsStarted() && x.Owner == appointment);
            if (kept != null)
                document.Approvement.Add(kept);
            else
                add(appointment).CreateTime = SystemTime.Now;
        }
    }
}
