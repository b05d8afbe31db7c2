using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Extensions;

public static class AppointmentExtensions
{
    /// <summary>
    /// True when the appointment heads its own org unit and that unit is a high-level unit (above
    /// departments). Such a boss is described through the unit of the appointment itself, not the
    /// unit it operates in.
    /// </summary>
    public static bool IsHiLevelBoss(this Appointment self) =>
        self?.OrgUnit is { } orgUnit
        && orgUnit.Level == OrgUnitLevel.HighLevel
        && orgUnit.BossAppointment is { } boss
        && boss.Id == self.Id;

    /// <summary>
    /// True when the appointment heads its own org unit and that unit is in top or middle
    /// management; such posts name the person's place by themselves.
    /// </summary>
    public static bool IsMiddleOrHiBoss(this Appointment self) =>
        self?.OrgUnit is { } orgUnit
        && orgUnit.Level is OrgUnitLevel.Top or OrgUnitLevel.Middle
        && orgUnit.BossAppointment is { } boss
        && boss.Id == self.Id;
}
