/*
 * Extends the base signature slot with an acquaintance state, the sending appointment and a
 * comment.
 */
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Signatures.Acquaintances
{
    public class AcquaintanceSlotMobileDTO : BaseSignatureSlotMobileDTO
    {
        public AcquaintanceState AcquaintanceState { get; set; }

        public AppointmentMobileDTO Sender { get; set; }

        public string Comment { get; set; }
    }
}
