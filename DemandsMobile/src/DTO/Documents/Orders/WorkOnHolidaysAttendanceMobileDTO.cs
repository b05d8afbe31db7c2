/*
 * One appointment's attendance on a holiday: the appointment, a work plan, a reward type with an
 * optional day-off date, and lists of entrances and secret rooms, which start null.
 */
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class WorkOnHolidaysAttendanceMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public AppointmentMobileDTO Appointment { get; set; } = default!;
        public string WorkPlan { get; set; } = default!;
        public WorkOnHolidaysRewardType RewardType { get; set; }
        public DateTime? DayOffRewardDate { get; set; }
        public List<string> Entrances { get; set; } = default!;
        public List<string> SecretRooms { get; set; } = default!;
    }
}
