namespace Demands.Core.Model.Organization;

/// <summary>
/// Kind of a calendar day in the organisation's work calendar.
/// </summary>
public enum CalendarDayType
{
    /// <summary>Ordinary working day.</summary>
    WorkDay,

    /// <summary>Working day shortened before a holiday.</summary>
    ShortTimeWorkDay,

    /// <summary>Weekend day.</summary>
    Rest,

    /// <summary>Additional day off (public holiday, transferred day off).</summary>
    ExtraRest,

    /// <summary>Non-working day declared by the organisation.</summary>
    NonWorkDay
}
