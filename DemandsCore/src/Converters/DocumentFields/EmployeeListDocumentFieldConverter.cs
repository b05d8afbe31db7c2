/*
 * Converts a list of employees between model and mobile forms, adding mobile conversion to the
 * Public employee-list converter. Outgoing items map one to one, and incoming ones are looked up
 * by Id.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;

namespace Demands.Core.Converters.DocumentFields
{
    public class EmployeeListDocumentFieldConverter : Public.DocumentFields.EmployeeListDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public EmployeeListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // Expects a non-null List<Employee>, and the order and count of items are kept.
            return ((List<Employee>)value).Select(x => x.ToMobileDTO()).ToList();
        }

        public object FromMobileDTO(object value)
        {
            // Each entry is resolved by Id through Organization.GetEmployee, and the other DTO
            // fields are ignored.
            return ((List<EmployeeMobileDTO>)value).Select(x => Organization.GetEmployee(x.Id)).ToList();
        }
    }
}
