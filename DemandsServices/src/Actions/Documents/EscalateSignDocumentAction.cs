/*
 * Passes the decision on a waiting approval slot up to an active supervisor of the profile that
 * now decides it. GetPotentialEscalationSigners asks the appointment service for the supervisors.
 * CanExecute requires at least one for some slot, and Validate accepts only a signer from that
 * set. Execute records the hand-over with DocumentWorkflow.Delegate, in the same way as delegation
 * down.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>The one who decides an approval slot passes the decision up to one of his superiors.</summary>
public class EscalateSignDocumentAction(IAppointmentService appointmentService)
    : DocumentAction<EscalateSignDocumentCommand>, IEscalateSignDocumentAction
{
    public override bool CanExecute(Document document, Profile profile) =>
        document.State == DocumentState.Approving
        && document.Approvement.Any(x => x.IsWaiting() && DocumentWorkflow.IsResponsible(x, profile) && GetPotentialEscalationSigners(x, profile).Count > 0);

    /// <summary>
    /// The supervisor list depends only on the profile, not the slot, so the first slot the profile
    /// decides does as well as any slot CanExecute found.
    /// </summary>
    protected override void FillBlank(EscalateSignDocumentCommand command) =>
        command.Slot = command.Document.Approvement.FirstOrDefault(x => x.IsWaiting() && DocumentWorkflow.IsResponsible(x, command.Profile));

    public HashSet<Appointment> GetPotentialEscalationSigners(ApprovementSlot slot, Profile profile)
    {
        var appointment = profile?.Appointment;
        if (appointment == null)
            return new HashSet<Appointment>();
        // The profile's own appointment is dropped should it appear among its supervisors, and so
        // are inactive ones.
        return appointmentService.GetSupervisors(appointment.Id)
            .Where(x => x.IsActive && x != appointment)
            .ToHashSet();
    }

    protected override void Validate(EscalateSignDocumentCommand command)
    {
        Require(command.Slot is { } slot && slot.IsWaiting() && DocumentWorkflow.IsResponsible(slot, command.Profile), "Этап согласования недоступен");
        Require(command.Signer != null && GetPotentialEscalationSigners(command.Slot, command.Profile).Contains(command.Signer),
            "Передать решение можно только руководителю");
    }

    protected override void Execute(EscalateSignDocumentCommand command)
    {
        command.NewDelegation = DocumentWorkflow.Delegate(command.Slot, command.Profile.Appointment, command.Signer, command.Comment);
    }
}
