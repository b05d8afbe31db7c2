/*
 * Holds a schedule description with start, finish and break times and break-duration limits, each
 * a nullable TimeSpan that may stay unset.
 */
using System;

namespace Demands.Mobile.DTO.Employee
{
    public class WorkScheduleMobileDTO : MobileDTO
    {
        public string Description { get; set; }

        public TimeSpan? StartTime { get; set; }

        public TimeSpan? FinishTime { get; set; }

        public TimeSpan? BreakStartTime { get; set; }

        public TimeSpan? BreakFinishTime { get; set; }

        public TimeSpan? MinBreakDuration { get; set; }

        public TimeSpan? MaxBreakDuration { get; set; }
    }
}
