/*
 * Extends the implementation slot base with a delegation task id, a verification slot,
 * delegations, badges and detailed implementor slots.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Verifications;
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Signatures.Implementations
{
    public class ImplementationSlotMobileDTO : BaseImplementationSlotMobileDTO
    {
        public Guid? PersonnalDelegationTaskId { get; set; }

        public VerificationSlotMobileDTO VerificationSlot { get; set; }

        /// <summary>
        /// Delegations and DetailedMobileImplementors start as empty arrays and Badges as an empty
        /// list, so none is null unless set so.
        /// </summary>
        public IReadOnlyCollection<ImplementationDelegationMobileDTO> Delegations { get; set; } = Array.Empty<ImplementationDelegationMobileDTO>();

        public List<BadgeMobileDTO> Badges { get; set; } = new();

        public IReadOnlyCollection<SignatureSlotMobileDTO> DetailedMobileImplementors { get; set; } = Array.Empty<SignatureSlotMobileDTO>();
    }
}
