/*
 * A work schedule as four optional time spans: start, finish, and the minimum and maximum break
 * lengths.
 */
namespace Demands.Application.View.DTO.Employees;

public class WorkScheduleViewDTO : ViewDTO
{
	public TimeSpan? StartTime { get; set; }

	public TimeSpan? FinishTime { get; set; }

	public TimeSpan? MinBreakDuration { get; set; }

	public TimeSpan? MaxBreakDuration { get; set; }
}
