/*
 * Lets a sender withdraw acquaintance slots he sent that are still waiting. GetRevokableSlots,
 * exposed through IRevokeAcquaintanceDocumentAction, lists those slots and also drives CanExecute.
 * Execute revokes only the listed slots whose owner the command names and records each in
 * RevokedSlots.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The one who sent the document for acquaintance calls it back from those who have not read it yet.</summary>
public class RevokeAcquaintanceDocumentAction : DocumentAction<RevokeAcquaintanceDocumentCommand>, IRevokeAcquaintanceDocumentAction
{
    public override bool CanExecute(Document document, Profile profile) => GetRevokableSlots(document, profile).Any();

    public List<AcquaintanceSlot> GetRevokableSlots(Document document, Profile profile) =>
        document.Acquaintance
            .Where(x => x.AcquaintanceState == AcquaintanceState.Waiting
                        && profile?.Appointment != null && x.Sender == profile.Appointment)
            .ToList();

    /// <summary>
    /// Only non-emptiness is checked; names that match no revokable slot simply revoke nothing.
    /// </summary>
    protected override void Validate(RevokeAcquaintanceDocumentCommand command) =>
        Require(command.AcquaintanceAppointments.Any(), "Не указаны сотрудники");

    protected override void Execute(RevokeAcquaintanceDocumentCommand command)
    {
        // A set gives constant-time lookups and makes duplicate names harmless.
        var appointments = command.AcquaintanceAppointments.ToHashSet();
        // Filtering through GetRevokableSlots means slots that are no longer waiting, or were sent
        // by someone else, are never revoked, whatever the command names.
        foreach (var slot in GetRevokableSlots(command.Document, command.Profile).Where(x => appointments.Contains(x.Owner)))
        {
            slot.AcquaintanceState = AcquaintanceState.Revoked;
            command.RevokedSlots.Add(slot);
        }
    }
}
