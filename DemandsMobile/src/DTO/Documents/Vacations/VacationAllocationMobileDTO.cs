/*
 * Vacation allocation items for one appointment; Items has no initializer, so it stays null until
 * assigned.
 */
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.Vacations
{
    public class VacationAllocationMobileDTO : MobileDTO
    {
        public AppointmentMobileDTO Appointment { get; set; } = default!;
        public List<VacationAllocationItemMobileDTO> Items { get; set; }
    }
}
