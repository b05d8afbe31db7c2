/*
 * Escalates signing of an approvement slot to another appointment, with a comment, and its members
 * match the delegate command apart from the on-behalf-of flag.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class EscalateSignDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public ApprovementSlotMobileDTO Slot { get; set; }

        public AppointmentMobileDTO Signer { get; set; }

        public string Comment { get; set; }

        public override string CommandTypeName => "EscalateSignDocumentCommand";
    }
}
