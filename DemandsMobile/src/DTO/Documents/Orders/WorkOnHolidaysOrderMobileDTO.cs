/*
 * A work-on-holidays order: a forced-workload flag, an org unit, groups, locations and a
 * functional manager, each tagged with an OrderMobileField key.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class WorkOnHolidaysOrderMobileDTO : OrderMobileDTO
    {
        /// <summary>
        /// A plain bool, so an unset value reads false.
        /// </summary>
        [CustomField(OrderMobileField.IsForcedWorkload)]
        public bool IsForcedWorkload { get; set; }
        [CustomField(OrderMobileField.WorkOnHolidaysOrgUnit)]
        public OrgUnitMobileDTO OrgUnit { get; set; }
        [CustomField(OrderMobileField.WorkOnHolidaysGroups)]
        public List<WorkOnHolidaysGroupMobileDTO> Groups { get; set; } = default!;
        [CustomField(OrderMobileField.WorkOnHolidaysLocations)]
        public List<string> Locations { get; set; } = default!;
        /// <summary>
        /// Tagged with OrderFunctionalManager, whose key value is orderSupervisor.
        /// </summary>
        [CustomField(OrderMobileField.OrderFunctionalManager)]
        public AppointmentMobileDTO FunctionalManager { get; set; } = default!;
    }
}
