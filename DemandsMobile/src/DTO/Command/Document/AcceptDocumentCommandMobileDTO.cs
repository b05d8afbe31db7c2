/*
 * Carries an approval decision on one approvement slot, with an optional comment, procuration and
 * digital-signature data, plus follow-up commands bundled into the same submission.
 */
using System;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class AcceptDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public ApprovementSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        public ProcurationInfoMobileDTO Procuration { get; set; }

        public string? DigitalSerialNumber { get; set; }

        public string? DigitalSignature { get; set; }

        public Guid? DigitallySignedFileId { get; set; }

        public bool DigitalSignatureRequired { get; set; }

        public string[] SuggestedComments { get; set; }

        /// <summary>
        /// Each nested command is a full DocumentCommandMobileDTO with its own Id and DocumentId.
        /// </summary>
        public SetResponsiblesDocumentCommandMobileDTO SetResponsiblesCommand { get; set; }

        public TakeInWorkDocumentCommandMobileDTO TakeInWorkCommand { get; set; }

        public AddToControlDocumentCommandMobileDTO AddToControlCommand { get; set; }

        /// <summary>
        /// SuggestedComments starts as the shared empty array, so a new instance never holds null
        /// there, while the other references start null.
        /// </summary>
        public AcceptDocumentCommandMobileDTO()
        {
            SuggestedComments = Array.Empty<string>();
        }

        public override string CommandTypeName => "AcceptDocumentCommand";
    }
}
