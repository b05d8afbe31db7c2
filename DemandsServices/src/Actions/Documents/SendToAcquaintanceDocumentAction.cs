/*
 * Creates acquaintance slots for the people a command names. GetAppointmentsToAcquaint, exposed
 * through ISendToAcquaintanceDocumentAction, uses IAppointmentService to expand named org units
 * into their active appointments. It merges them with the named appointments and drops nulls, the
 * sender and anyone with a non-revoked slot. Execute builds one waiting slot per remaining
 * appointment and links it to the sender's approved approval slot found by FillBlank. Each new
 * slot is recorded in StartedAcquaintanceSlots.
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
/// One who approved or implements the document sends it to others to read: each appointment
/// named (and each active appointment of the org units named) gets an acquaintance slot, unless
/// it already reads it or is the sender.
/// </summary>
public class SendToAcquaintanceDocumentAction(IAppointmentService appointmentService)
    : DocumentAction<SendToAcquaintanceDocumentCommand>, ISendToAcquaintanceDocumentAction
{
    /// <summary>
    /// The is-pattern binds before &amp;&amp;, so the state test covers all four states. The sender
    /// must own an approved approval slot, or own an implementation slot in any state.
    /// </summary>
    public override bool CanExecute(Document document, Profile profile) =>
        profile?.Appointment != null
        && document.State is DocumentState.Approving or DocumentState.Implementing or DocumentState.Approved or DocumentState.Implemented
        && (GetOwnSlot(document, profile) != null || document.Implementation.Any(x => x.Owner == profile.Appointment));

    /// <summary>
    /// Slot stays null for a sender who only implements; it becomes the ParentSlot of each new
    /// slot.
    /// </summary>
    protected override void FillBlank(SendToAcquaintanceDocumentCommand command) =>
        command.Slot = GetOwnSlot(command.Document, command.Profile);

    public List<Appointment> GetAppointmentsToAcquaint(SendToAcquaintanceDocumentCommand command)
    {
        var document = command.Document;
        var sender = command.Profile?.Appointment;
        // Owners of revoked slots are left out of the set, so they can be sent the document again;
        // a slot in any other state blocks a second one.
        var reading = document.Acquaintance
            .Where(x => x.AcquaintanceState != AcquaintanceState.Revoked)
            .Select(x => x.Owner)
            .ToHashSet();

        return command.AcquaintanceAppointments
            .Concat(command.AcquaintanceOrgUnits.SelectMany(x => appointmentService.GetByOrgUnit(x.Id)).Where(x => x.IsActive))
            .Where(x => x != null && x != sender && !reading.Contains(x))
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// Non-empty input can still leave no one after filtering, and Execute then adds no slots.
    /// </summary>
    protected override void Validate(SendToAcquaintanceDocumentCommand command) =>
        Require(command.AcquaintanceAppointments.Any() || command.AcquaintanceOrgUnits.Any(), "Не указаны сотрудники для ознакомления");

    protected override void Execute(SendToAcquaintanceDocumentCommand command)
    {
        var document = command.Document;
        // One timestamp for the whole batch, so every slot of one send has the same CreateTime.
        var now = SystemTime.Now;
        // The list is recomputed from the command here rather than taken from the caller.
        foreach (var appointment in GetAppointmentsToAcquaint(command))
        {
            var slot = new AcquaintanceSlot
            {
                Id = Guid.NewGuid(),
                Owner = appointment,
                Document = document,
                Sender = command.Profile.Appointment,
                ParentSlot = command.Slot,
                CreateTime = now,
                Comment = command.Comment,
                AcquaintanceState = AcquaintanceState.Waiting
            };
            document.Acquaintance.Add(slot);
            command.StartedAcquaintanceSlots.Add(slot);
        }
    }

    /// <summary>
    /// Only an approved slot counts; a null profile or appointment yields null.
    /// </summary>
    private static ApprovementSlot GetOwnSlot(Document document, Profile profile) =>
        document.Approvement.FirstOrDefault(x => x.IsApproved() && profile?.Appointment != null && x.Owner == profile.Appointment);
}
