/*
 * Extends the base signature slot with a verification state, a delegation list started empty, and
 * an optional task id.
 */
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Signatures.Verifications
{
    public class VerificationSlotMobileDTO : BaseSignatureSlotMobileDTO
    {
        public VerificationState VerificationState { get; set; }

        public List<VerificationDelegationMobileDTO> Delegations { get; set; } = new();

        public Guid? ImplementationTaskId { get; set; }
    }
}
