/*
 * Sends a document back to coordination for one empowerment slot, with an optional comment.
 */
using Demands.Mobile.DTO.Signatures;

namespace Demands.Mobile.DTO.Command.Document
{
    public class BackToCoordinationDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public EmpowermentSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        public override string CommandTypeName => "BackToCoordinationDocumentCommand";
    }
}
