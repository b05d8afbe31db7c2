using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>Appointments (an employee on a staff position) of the org structure.</summary>
public interface IAppointmentService
{
    Appointment Get(Guid id);

    bool TryGet(Guid id, out Appointment appointment);

    bool Contains(Guid id);

    List<Appointment> GetByOrgUnit(Guid orgUnitId);

    /// <summary>The current appointment on the staff position; null when it is vacant.</summary>
    Appointment GetByStaffPosition(Guid staffPositionId);

    /// <summary>Every appointment ever made on the staff position, the current one included.</summary>
    List<Appointment> GetAllByStaffPosition(Guid staffPositionId);

    /// <summary>The appointments the appointment reports to, nearest first.</summary>
    List<Appointment> GetSupervisors(Guid appointmentId);

    /// <summary>The appointments of top management.</summary>
    List<Appointment> GetTopManagement();
}
