/*
 * Converts work schedules to and from the mobile DTO. The DTO carries a single break as flat start
 * and finish times, while the domain keeps a list of breaks. Going out, only the first break is
 * flattened; coming in, a one-element list is built. After mapping in either direction, hooks set
 * the start, finish and break-duration values to null wherever the source has none.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;

namespace Demands.Core.Converters.Mobile.Employee
{
    public class WorkScheduleMobileDTOConverter : AutomapperMobileDTOConverter<WorkSchedule, WorkScheduleMobileDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<WorkSchedule, WorkScheduleMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            // Only the first break reaches the DTO, and any further breaks are dropped.
            config.ForMember(x => x.BreakStartTime, opts => opts.MapFrom(x => x.Breaks.FirstOrDefault().StartTime))
                .ForMember(x => x.BreakFinishTime, opts => opts.MapFrom(x => x.Breaks.FirstOrDefault().FinishTime));

            config.AfterMap(AfterConvertTo);
        }

        protected override void ConfigureFromDTO(IMappingExpression<WorkScheduleMobileDTO, WorkSchedule> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.Breaks, opts => opts.MapFrom(x => WorkScheduleBreak(x)));
            config.AfterMap(AfterConvertFrom);
        }

        /// <summary>
        /// This always returns exactly one break, even when both DTO times are null, so a schedule
        /// mapped from the DTO never has an empty Breaks list.
        /// </summary>
        private static List<WorkScheduleBreak> WorkScheduleBreak(WorkScheduleMobileDTO x)
        {
            var workScheduleBreak = new WorkScheduleBreak { StartTime = x.BreakStartTime, FinishTime = x.BreakFinishTime };
            return new List<WorkScheduleBreak> { workScheduleBreak };
        }

        private void AfterConvertTo(WorkSchedule source, WorkScheduleMobileDTO dest)
        {
            // This runs after member mapping, so a null source value here overwrites whatever the
            // mapping wrote into the DTO.
            if (source.StartTime == null) dest.StartTime = null;
            if (source.FinishTime == null) dest.FinishTime = null;
            if (source.MinBreakDuration == null) dest.MinBreakDuration = null;
            if (source.MaxBreakDuration == null) dest.MaxBreakDuration = null;
        }

        private void AfterConvertFrom(WorkScheduleMobileDTO source, WorkSchedule dest)
        {
            // The same rule applies coming in: when the DTO sends null, the destination's existing
            // value is cleared.
            if (source.StartTime == null) dest.StartTime = null;
            if (source.FinishTime == null) dest.FinishTime = null;
            if (source.MinBreakDuration == null) dest.MinBreakDuration = null;
            if (source.MaxBreakDuration == null) dest.MaxBreakDuration = null;
        }
    }
}
