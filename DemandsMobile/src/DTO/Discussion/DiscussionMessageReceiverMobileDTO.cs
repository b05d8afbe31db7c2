/*
 * Identifies one receiver of a discussion message by an optional id and a receiver type, with
 * slots for an org unit, an employee and that employee's main appointment.
 */
using System;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Discussion
{
    public class DiscussionMessageReceiverMobileDTO : MobileDTO
    {
        public Guid? ReceiverId { get; set; }

        public DiscussionMessageReceiverType Type { get; set; }

        public OrgUnitMobileDTO OrgUnit { get; set; }

        public EmployeeMobileDTO Employee { get; set; }

        public AppointmentMobileDTO EmployeeMainAppointment { get; set; }
    }
}
