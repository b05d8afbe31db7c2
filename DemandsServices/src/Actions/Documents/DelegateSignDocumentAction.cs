/*
 * Hands the decision on a waiting approval slot down to a subordinate of the profile that now
 * decides it. GetPotentialDelegationSigners builds the list of allowed signers from the
 * appointment service, and Validate accepts only a signer from that list. Execute records the
 * hand-over as a delegation through DocumentWorkflow.Delegate, with the profile's appointment as
 * granter.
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
/// The one who decides an approval slot hands the decision down to a subordinate: an active
/// appointment in his org unit or below it.
/// </summary>
public class DelegateSignDocumentAction(IAppointmentService appointmentService)
    : DocumentAction<DelegateSignDocumentCommand>, IDelegateSignDocumentAction
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State == DocumentState.Approving
        && document.Approvement.Any(x => x.IsWaiting() && DocumentWorkflow.IsResponsible(x, profile));

    /// <summary>
    /// The blank starts with the first slot the profile decides. The client may name another slot,
    /// and Validate checks it.
    /// </summary>
    protected override void FillBlank(DelegateSignDocumentCommand command) =>
        command.Slot = command.Document.Approvement.FirstOrDefault(x => x.IsWaiting() && DocumentWorkflow.IsResponsible(x, command.Profile));

    public HashSet<Appointment> GetPotentialDelegationSigners(ApprovementSlot slot, Profile profile)
    {
        var appointment = profile?.Appointment;
        // A profile with no appointment, or an appointment with no org unit, can delegate to no
        // one.
        if (appointment?.OrgUnit == null)
            return new HashSet<Appointment>();

        // A boss may hand down within his unit and its sub-units; others only within their unit.
        var units = appointment.IsBoss()
            ? appointment.OrgUnit.GetOrgUnitAndDescendants()
            : new List<OrgUnit> { appointment.OrgUnit };
        // Deleted units are skipped. Inactive appointments, the delegating appointment itself and
        // the slot's owner are left out, and the set keeps one copy of an appointment found in
        // several units.
        return units
            .Where(x => !x.IsDeleted)
            .SelectMany(x => appointmentService.GetByOrgUnit(x.Id))
            .Where(x => x.IsActive && x != appointment && x != slot.Owner)
            .ToHashSet();
    }

    protected override void Validate(DelegateSignDocumentCommand command)
    {
        // The same test as CanExecute, applied to the slot the command names.
        Require(command.Slot is { } slot && slot.IsWaiting() && DocumentWorkflow.IsResponsible(slot, command.Profile), "Этап согласования недоступен");
        Require(command.Signer != null && GetPotentialDelegationSigners(command.Slot, command.Profile).Contains(command.Signer),
            "Передать решение можно только подчинённому");
    }

    protected override void Execute(DelegateSignDocumentCommand command)
    {
        command.NewDelegation = DocumentWorkflow.Delegate(command.Slot, command.Profile.Appointment, command.Signer, command.Comment);
    }
}
