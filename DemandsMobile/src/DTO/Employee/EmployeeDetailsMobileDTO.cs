/*
 * Adds post names and two org-unit references, the unit and the organization, to the base employee
 * fields.
 */
namespace Demands.Mobile.DTO.Employee
{
    public class EmployeeDetailsMobileDTO : EmployeeMobileDTO
    {
        public string PostName { get; set; }

        public string FullPostName { get; set; }

        public OrgUnitMobileDTO OrgUnit { get; set; }

        public OrgUnitMobileDTO Organization { get; set; }
    }
}
