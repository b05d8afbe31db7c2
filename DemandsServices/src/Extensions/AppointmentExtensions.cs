using Demands.Core;
using Demands.Core.Model.Organization;

namespace Demands.Services.Extensions;

public static class AppointmentExtensions
{
    /// <summary>Heads a unit of the top level or the root of the organisation.</summary>
    public static bool IsTopManager(this Appointment self) =>
        self?.OrgUnit is { } orgUnit
        && orgUnit.BossAppointment == self
        && (orgUnit.Level == OrgUnitLevel.Top || orgUnit.HiLevelOrgUnit == null);

    /// <summary>
    /// The appointment and the other active appointments its holder has in the same org unit
    /// (posts held together), the appointment first.
    /// </summary>
    public static List<Appointment> GetLinked(this Appointment self)
    {
        var result = new List<Appointment> { self };
        if (self?.Employee == null)
            return result;
        result.AddRange(self.Employee.Appointments.Where(x => x != self && x.IsActive && x.OrgUnit == self.OrgUnit));
        return result;
    }

    /// <summary>
    /// For a secretary (the post name says so), the appointment of the boss the holder assists;
    /// null for other posts or when he assists nobody.
    /// </summary>
    public static Appointment GetSecretaryBoss(this Appointment self)
    {
        if (self?.Employee == null || self.PostName == null
            || self.PostName.IndexOf("секретар", StringComparison.OrdinalIgnoreCase) < 0)
            return null;

        return Service<IOrgRelationService>.GetInstance()
            .GetActualAssistantRelations(self.Employee)
            .Select(x => x.Appointment)
            .FirstOrDefault(x => x.OrgUnit == self.OrgUnit || x.OrgUnit?.GetOrgUnitAndDescendants().Contains(self.OrgUnit) == true);
    }

    /// <summary>The appointments the appointment reports to, nearest first.</summary>
    public static List<Appointment> GetSupervisors(this Appointment self) =>
        self == null ? new List<Appointment>() : Service<IAppointmentService>.GetInstance().GetSupervisors(self.Id);

    /// <summary>
    /// The active appointments under a boss: everyone in his org unit and its sub-units but
    /// himself; none for an appointment that heads no unit.
    /// </summary>
    public static List<Appointment> GetSubordinates(this Appointment self)
    {
        if (self?.OrgUnit == null || !self.IsBoss())
            return new List<Appointment>();
        var appointments = Service<IAppointmentService>.GetInstance();
        return self.OrgUnit.GetOrgUnitAndDescendants()
            .Where(x => !x.IsDeleted)
            .SelectMany(x => appointments.GetByOrgUnit(x.Id))
            .Where(x => x.IsActive && x != self)
            .Distinct()
            .ToList();
    }
}
