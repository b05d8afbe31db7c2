/*
 * Describes a profile by id, type and enabled flag, linking an appointment and a separate employee
 * reference, RealEmployee.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.User;
using System;

namespace Demands.Mobile.DTO.OrgStructure.Employee
{
    public class ProfileMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public ProfileType Type { get; set; }

        public bool IsEnabled { get; set; }

        public AppointmentMobileDTO Appointment { get; set; }

        public EmployeeMobileDTO RealEmployee { get; set; }
    }
}
