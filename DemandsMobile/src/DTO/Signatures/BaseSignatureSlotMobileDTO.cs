/*
 * Base for the slot types that extend it: an id, owner appointment, signature, optional start date
 * and purpose text.
 */
using Demands.Mobile.DTO.Employee;
using System;

namespace Demands.Mobile.DTO.Signatures
{
    public class BaseSignatureSlotMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public AppointmentMobileDTO Owner { get; set; }

        public SignatureMobileDTO Signature { get; set; }

        public DateTime? StartDate { get; set; }

        public string Purpose { get; set; }
    }
}
