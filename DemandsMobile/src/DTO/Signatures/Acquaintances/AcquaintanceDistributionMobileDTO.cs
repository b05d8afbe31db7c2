/*
 * Holds appointment and org-unit lists, both started as empty lists so neither is null until
 * reassigned.
 */
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Signatures.Acquaintances
{
    public class AcquaintanceDistributionMobileDTO : MobileDTO
    {
        public List<AppointmentMobileDTO> Appointments { get; set; } = new();

        public List<OrgUnitMobileDTO> OrgUnits { get; set; } = new();
    }
}
