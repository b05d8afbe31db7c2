/*
 * Extends the base signature slot with a sender appointment and a ShowFullScratch flag.
 */
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Signatures
{
    public class EmpowermentSlotMobileDTO : BaseSignatureSlotMobileDTO
    {
        public AppointmentMobileDTO Sender { get; set; }

        public bool ShowFullScratch { get; set; }
    }
}
