/*
 * Maps work schedules to and from data DTOs with the base configuration. After each direction's
 * mapping, a hook copies nulls for start time, finish time and minimum and maximum break duration
 * onto the destination. A null in the source therefore stays null in the result, whatever the
 * member mapping produced.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data
{
    public class WorkScheduleDataDTOConverter : AutomapperDataDTOConverter<WorkSchedule, WorkScheduleDataDTO>
    {

        protected override void ConfigureToDTO(IMappingExpression<WorkSchedule, WorkScheduleDataDTO> config)
        {
            base.ConfigureToDTO(config);
            config.AfterMap(AfterConvertTo);
        }

        protected override void ConfigureFromDTO(IMappingExpression<WorkScheduleDataDTO, WorkSchedule> config)
        {
            base.ConfigureFromDTO(config);
            config.AfterMap(AfterConvertFrom);
        }

        /// <summary>
        /// Only null source values are acted on; non-null values keep what member mapping wrote.
        /// </summary>
        private void AfterConvertTo(WorkSchedule source, WorkScheduleDataDTO dest)
        {
            if (source.StartTime is null) dest.StartTime = null;
            if (source.FinishTime is null) dest.FinishTime = null;
            if (source.MinBreakDuration is null) dest.MinBreakDuration = null;
            if (source.MaxBreakDuration is null) dest.MaxBreakDuration = null;
        }

        /// <summary>
        /// Same four checks as AfterConvertTo, applied from DTO to entity; adding a nullable
        /// schedule field means updating both hooks.
        /// </summary>
        private void AfterConvertFrom(WorkScheduleDataDTO source, WorkSchedule dest)
        {
            if (source.StartTime is null) dest.StartTime = null;
            if (source.FinishTime is null) dest.FinishTime = null;
            if (source.MinBreakDuration is null) dest.MinBreakDuration = null;
            if (source.MaxBreakDuration is null) dest.MaxBreakDuration = null;
        }
    }
}
