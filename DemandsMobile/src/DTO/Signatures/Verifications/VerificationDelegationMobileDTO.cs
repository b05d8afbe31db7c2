/*
 * Describes one verification delegation with its signature, comment, dates, signer and granter.
 */
using Demands.Mobile.DTO.Employee;
using System;

namespace Demands.Mobile.DTO.Signatures.Verifications
{
    public class VerificationDelegationMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public SignatureMobileDTO Signature { get; set; }

        public string Comment { get; set; }

        public DateTime Date { get; set; }

        public DateTime? StartDate { get; set; }

        public AppointmentMobileDTO Signer { get; set; }

        public AppointmentMobileDTO Granter { get; set; }

        /// <summary>
        /// Nests another delegation of the same type, so delegations form a chain that ends where
        /// ChildDelegation is null.
        /// </summary>
        public VerificationDelegationMobileDTO ChildDelegation { get; set; }
    }
}
