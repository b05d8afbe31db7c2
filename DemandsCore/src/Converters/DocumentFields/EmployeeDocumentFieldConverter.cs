/*
 * Converts a single-employee document field to and from its mobile DTO, adding mobile conversion
 * to the Public employee converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;


namespace Demands.Core.Converters.DocumentFields
{
    public class EmployeeDocumentFieldConverter : Public.DocumentFields.EmployeeDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public EmployeeDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // A null employee gives null through the null-conditional call.
            return ((Employee)value)?.ToMobileDTO();
        }

        public object FromMobileDTO(object value)
        {
            // Only the DTO's Id is used: the employee is found again through
            // Organization.ToEmployee, so the other DTO fields have no effect.
            return value == null
                ? null
                : Organization.ToEmployee(((EmployeeMobileDTO)value).Id);
        }
    }
}
