/*
 * Records acquaintance with a document through one acquaintance slot and can carry follow-up
 * commands for setting responsibles, self-assigning as implementor, forwarding for acquaintance or
 * implementing.
 */
using Demands.Mobile.DTO.Signatures.Acquaintances;

namespace Demands.Mobile.DTO.Command.Document
{
    public class AcquaintanceWithDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public AcquaintanceSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        /// <summary>
        /// Each of the four nested commands is nullable and may be left null.
        /// </summary>
        public SetResponsiblesDocumentCommandMobileDTO? SetResponsiblesCommand { get; set; }

        public SetOneselfImplementorDocumentCommandMobileDTO? SetOneselfImplementorCommand { get; set; }

        public SendToAcquaintanceDocumentCommandMobileDTO? SendToAcquaintanceCommand { get; set; }

        public ImplementDocumentCommandMobileDTO? ImplementCommand { get; set; }

        public override string CommandTypeName => "AcquaintanceWithDocumentCommand";
    }
}
