/*
 * Delegates signing of an approvement slot to another appointment, with a comment and a flag that
 * allows delegating on behalf of the granter.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class DelegateSignDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public ApprovementSlotMobileDTO Slot { get; set; }

        public AppointmentMobileDTO Signer { get; set; }

        public bool AllowDelegateOnBehalfOfGranter { get; set; }

        public string Comment { get; set; }

        public override string CommandTypeName => "DelegateSignDocumentCommand";
    }
}
