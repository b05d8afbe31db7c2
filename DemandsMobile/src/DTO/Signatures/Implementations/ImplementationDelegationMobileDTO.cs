/*
 * An implementation slot that also holds a delegation date, signer appointment and signer org
 * unit; ImplementationState is still required.
 */
using Demands.Mobile.DTO.Employee;
using System;

namespace Demands.Mobile.DTO.Signatures.Implementations
{
    public class ImplementationDelegationMobileDTO : BaseImplementationSlotMobileDTO
    {
        public DateTime Date { get; set; }

        public AppointmentMobileDTO Signer { get; set; }

        public OrgUnitMobileDTO SignerOrgUnit { get; set; }
    }
}
