/*
 * Attaches one scanned file to a document, and the implement and mark-as-ready commands also embed
 * it as a nested step.
 */
namespace Demands.Mobile.DTO.Command.Document
{
    public class AttachScannedDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public AttachmentMobileDTO ScannedDocument { get; set; }

        public override string CommandTypeName => "AttachScannedDocumentCommand";
    }
}
