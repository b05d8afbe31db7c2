/*
 * Describes a position by id, short and full post names, plus a linked org unit and employee.
 */
using System;

namespace Demands.Mobile.DTO.Employee
{
    public class AppointmentMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string PostName { get; set; }

        public string FullPostName { get; set; }

        public OrgUnitMobileDTO OrgUnit { get; set; }

        public EmployeeMobileDTO Employee { get; set; }
    }
}
