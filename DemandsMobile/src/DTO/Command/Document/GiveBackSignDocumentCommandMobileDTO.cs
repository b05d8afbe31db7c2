/*
 * Gives back signing of an approvement slot, with an optional comment.
 */
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class GiveBackSignDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public string? Comment { get; set; }

        public ApprovementSlotMobileDTO Slot { get; set; }

        public override string CommandTypeName => "GiveBackSignDocumentCommand";
    }
}
