/*
 * Pre-rejects using an approvement slot and a preapprovement slot with an optional comment,
 * mirroring the pre-approve command and differing only in CommandTypeName.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class PrerejectDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public ApprovementSlotMobileDTO ApprovementSlot { get; set; }

        public PreapprovementSlotMobileDTO PreapprovementSlot { get; set; }

        public string? Comment { get; set; }

        public override string CommandTypeName => "PrerejectDocumentCommand";
    }
}
