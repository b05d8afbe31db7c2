/*
 * Lists the tablet's employee directory. It keeps only employees whose main appointment is
 * open-ended or ends after the current system time, sorts them by full name, and converts each one
 * to its tablet DTO.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Tablet.DTO.Employee;

namespace Demands.Application.Tablet
{
    public class OrgStructureTabletService : TabletService
    {
        private readonly IEmployeeService _employeeService;

        public OrgStructureTabletService(IEmployeeService employeeService)
        {
            this._employeeService = employeeService;
        }

        public List<EmployeeTabletDTO> GetEmployees()
        {
            // An appointment whose end equals SystemTime.Now exactly is excluded, because the
            // comparison is strict; employees with no main appointment are dropped before any date
            // is read.
            return (from x in this._employeeService.GetAll()
                where x.MainAppointment != null && (x.MainAppointment.To == null || x.MainAppointment.To > SystemTime.Now)
                orderby x.GetFullName()
                select x.ToTabletDTO()).ToList();
        }
    }
}
