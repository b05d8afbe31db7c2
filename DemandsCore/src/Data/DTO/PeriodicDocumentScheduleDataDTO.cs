/*
 * When a periodic document schedule starts and its repeat period.
 */
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.DTO;

public class PeriodicDocumentScheduleDataDTO : DataDTO
{
    public DateTime StartTime { get; set; }
    public SchedulePeriod Period { get; set; }
}
