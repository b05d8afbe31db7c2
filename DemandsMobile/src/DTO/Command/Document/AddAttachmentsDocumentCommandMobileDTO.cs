/*
 * Adds a list of attachments to a document.
 */
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Command.Document
{
    public class AddAttachmentsDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public List<AttachmentMobileDTO> Attachments { get; set; }

        public override string CommandTypeName => "AddAttachmentsDocumentCommand";

        /// <summary>
        /// Attachments begins as an empty list, so callers can append to it without creating it
        /// first.
        /// </summary>
        public AddAttachmentsDocumentCommandMobileDTO()
        {
            Attachments = new List<AttachmentMobileDTO>();
        }
    }
}
