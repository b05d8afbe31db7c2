using Demands.Core.Model.Organization;
using Appointment = Demands.Core.Model.Organization.Appointment;

namespace Demands.Services.OrgStructure;

/// <summary>
/// Appointments of the current Demands view; structural questions (staff positions, supervisors,
/// top management) are answered by the org structure and mapped to the view's appointments.
/// </summary>
public class AppointmentService : IAppointmentService
{
    private static DemandsOrganizationView View => OrgStructureOrganization.Get().GetDemandsView();

    /// <summary>Throws <see cref="KeyNotFoundException"/> for an unknown id.</summary>
    public Appointment Get(Guid id) => View.Appointments[id];

    public bool TryGet(Guid id, out Appointment appointment) => View.Appointments.TryGetValue(id, out appointment);

    public bool Contains(Guid id) => View.Appointments.ContainsKey(id);

    /// <summary>Appointments in force in the unit itself (not in the units below it).</summary>
    public List<Appointment> GetByOrgUnit(Guid orgUnitId)
        => View.Appointments.Values.Where(x => x.OrgUnit.Id == orgUnitId && x.IsActive).ToList();

    /// <summary>The appointment holding the staff position now; null when it is vacant or unknown.</summary>
    public Appointment GetByStaffPosition(Guid staffPositionId)
    {
        var organization = OrgStructureOrganization.Get();
        var appointment = organization.StaffPositions.FindStaffPosition(staffPositionId)?.Appointment;
        return appointment == null ? null : organization.GetDemandsView().Appointments.GetValueOrDefault(appointment.Id);
    }

    /// <summary>Every appointment to the staff position, past ones included.</summary>
    public List<Appointment> GetAllByStaffPosition(Guid staffPositionId)
        => View.Appointments.Values.Where(x => x.StaffPositionId == staffPositionId).ToList();

    /// <summary>Appointments in force of the heads of the top units and of the organisation's root.</summary>
    public List<Appointment> GetTopManagement()
    {
        var organization = OrgStructureOrganization.Get();
        var view = organization.GetDemandsView();
        return organization.Appointments
            .Where(x => x.IsActive() && x.IsTopManager())
            .Select(x => view.Appointments.GetValueOrDefault(x.Id))
            .Where(x => x != null)
            .ToList();
    }

    /// <summary>
    /// Appointments holding the positions above the appointment's one (line and functional
    /// supervision, the nearest first); vacant positions are skipped. Empty for an unknown id.
    /// </summary>
    public List<Appointment> GetSupervisors(Guid appointmentId)
    {
        var organization = OrgStructureOrganization.Get();
        var view = organization.GetDemandsView();
        var appointment = organization.FindAppointment(appointmentId);
        if (appointment == null)
            return new List<Appointment>();

        return appointment.StaffPosition.GetSupervisors()
            .Select(x => x.Appointment)
            .Where(x => x != null)
            .Select(x => view.Appointments.GetValueOrDefault(x.Id))
            .Where(x => x != null)
            .Distinct()
            .ToList();
    }
}
