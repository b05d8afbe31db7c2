/*
 * Maps work schedules between the model and the view DTO in both directions. After the member
 * mapping, an after-map step sets StartTime, FinishTime, MinBreakDuration and MaxBreakDuration to
 * null on the destination wherever the source value is null. This keeps an unset time unset rather
 * than leaving whatever value the member mapping produced. Break start and finish times are never
 * taken from the DTO.
 */
using AutoMapper;

using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.View.Employees;

public class WorkScheduleViewDTOConverter : AutomapperViewDTOConverter<WorkSchedule, WorkScheduleViewDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<WorkSchedule, WorkScheduleViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // AfterMap runs once all members are mapped, so the null resets below override the member
        // mapping's results.
        config.AfterMap(AfterConvertTo);
    }

    protected override void ConfigureFromDTO(IMappingExpression<WorkScheduleViewDTO, WorkSchedule> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.BreakStartTime, x => x.Ignore())
            .ForMember(x => x.BreakFinishTime, x => x.Ignore())
            .AfterMap(AfterConvertFrom);
    }

    private void AfterConvertTo(WorkSchedule source, WorkScheduleViewDTO dest)
    {
        // Each check only clears a value. A source value that is present is left exactly as the
        // member mapping copied it.
        if (!source.StartTime.HasValue)
        {
            dest.StartTime = null;
        }

        if (!source.FinishTime.HasValue)
        {
            dest.FinishTime = null;
        }

        if (!source.MinBreakDuration.HasValue)
        {
            dest.MinBreakDuration = null;
        }

        if (!source.MaxBreakDuration.HasValue)
        {
            dest.MaxBreakDuration = null;
        }
    }

    private void AfterConvertFrom(WorkScheduleViewDTO source, WorkSchedule dest)
    {
        // The same null propagation applies in the reverse direction, from the DTO to the model.
        if (!source.StartTime.HasValue)
        {
            dest.StartTime = null;
        }

        if (!source.FinishTime.HasValue)
        {
            dest.FinishTime = null;
        }

        if (!source.MinBreakDuration.HasValue)
        {
            dest.MinBreakDuration = null;
        }

        if (!source.MaxBreakDuration.HasValue)
        {
            dest.MaxBreakDuration = null;
        }
    }
}
