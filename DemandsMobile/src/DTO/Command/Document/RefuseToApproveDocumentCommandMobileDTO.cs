/*
 * Refuses approval on one approvement slot with an optional comment, and the reject command has
 * identical members.
 */
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class RefuseToApproveDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public ApprovementSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        public override string CommandTypeName => "RefuseToApproveDocumentCommand";
    }
}
