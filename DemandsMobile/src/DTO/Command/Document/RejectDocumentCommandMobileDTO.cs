/*
 * Rejects on one approvement slot with an optional comment, with members that match the
 * refuse-to-approve command.
 */
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class RejectDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public ApprovementSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        public override string CommandTypeName => "RejectDocumentCommand";
    }
}
