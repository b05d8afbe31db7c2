/*
 * A group for holiday work with a schedule, a supervisor and attendances; HolidayDate may be null
 * and the other references start null.
 */
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class WorkOnHolidaysGroupMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public DateTime? HolidayDate { get; set; }
        public WorkScheduleMobileDTO WorkSchedule { get; set; } = default!;
        public WorkOnHolidaysSupervisorMobileDTO Supervisor { get; set; } = default!;
        public List<WorkOnHolidaysAttendanceMobileDTO> Attendances { get; set; } = default!;
    }
}
