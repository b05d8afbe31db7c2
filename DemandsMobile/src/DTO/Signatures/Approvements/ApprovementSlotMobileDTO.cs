/*
 * Extends the base signature slot with an approvement state, a digital-signature-required flag, a
 * responsible appointment and an optional last delegation date.
 */
using Demands.Mobile.DTO.Employee;
using System;

namespace Demands.Mobile.DTO.Signatures.Approvements
{
    public class ApprovementSlotMobileDTO : BaseSignatureSlotMobileDTO
    {
        public ApprovementState ApprovementState { get; set; }

        public bool DigitalSignatureRequired { get; set; }

        public AppointmentMobileDTO Responsible { get; set; }

        public DateTime? LastDelegationDate { get; set; }
    }
}
