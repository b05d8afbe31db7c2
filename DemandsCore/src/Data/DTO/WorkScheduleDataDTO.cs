/*
 * Data form of a work schedule: working and break times and the break duration bounds, each
 * nullable, plus a list of breaks that starts empty rather than null.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Data.DTO;

public class WorkScheduleDataDTO : EntityDataDTO
{
    public string Description { get; set; }
    public TimeSpan? StartTime { get; set; }
    public TimeSpan? FinishTime { get; set; }
    public TimeSpan? BreakStartTime { get; set; }
    public TimeSpan? BreakFinishTime { get; set; }
    public TimeSpan? MinBreakDuration { get; set; }
    public TimeSpan? MaxBreakDuration { get; set; }
    public List<WorkScheduleBreak> Breaks { get; set; } = new();
}
