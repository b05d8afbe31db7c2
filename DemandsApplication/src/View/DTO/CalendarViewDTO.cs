/*
 * Carries a calendar's main period, the periods that are disabled and a map from dates to special
 * day types.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO;

public class CalendarViewDTO : ViewDTO
{
    public PeriodViewDTO Period { get; set; }

    public IReadOnlyCollection<PeriodViewDTO> DisabledPeriods { get; set; }

    public IReadOnlyDictionary<DateTime, CalendarDayType> SpecialDatesMap { get; set; }

    /// <summary>
    /// Both collections start empty, so readers get no null unless a caller assigns one.
    /// </summary>
    public CalendarViewDTO()
    {
        DisabledPeriods = Array.Empty<PeriodViewDTO>();
        SpecialDatesMap = ImmutableDictionary<DateTime, CalendarDayType>.Empty;
    }
}
