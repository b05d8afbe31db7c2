/*
 * Outgoing correspondence document with recipients, wet-signature requirements and collector, the
 * choice of who handles sending, a scanned copy, registration data, wet-signature approvers, a
 * sender proxy, attachment descriptions and the sender's approvement slot. Every property is
 * nullable, so each one can be absent on its own.
 */
using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Documents.Correspondences
{
    public class OutgoingCorrespondenceMobileDTO : DocumentMobileDTO
    {
        /// <summary>
        /// Every CustomField key here equals the camelCase property name except
        /// AttachmentsDescriptions, whose key is outgoingCorrespondenceAttachmentsDescriptions.
        /// </summary>
        [CustomField("recipients")]
        public List<OutgoingCorrespondenceRecipientMobileDTO>? Recipients { get; set; }

        /// <summary>
        /// These bool? flags have three states, with null as a value apart from true and false.
        /// </summary>
        [CustomField("hasAdditionalAttachments")]
        public bool? HasAdditionalAttachments { get; set; }

        [CustomField("senderWetSignatureOnDocumentRequired")]
        public bool? SenderWetSignatureOnDocumentRequired { get; set; }

        [CustomField("senderWetSignatureOnAttachmentsRequired")]
        public bool? SenderWetSignatureOnAttachmentsRequired { get; set; }

        [CustomField("secretaryIsWetSignatureCollector")]
        public bool? SecretaryIsWetSignatureCollector { get; set; }

        [CustomField("authorIsResponsibleForSending")]
        public bool? AuthorIsResponsibleForSending { get; set; }

        [CustomField("scannedDocument")]
        public AttachmentMobileDTO? ScannedDocument { get; set; }

        [CustomField("registrationDate")]
        public DateTime? RegistrationDate { get; set; }

        [CustomField("registrationNumber")]
        public string? RegistrationNumber { get; set; }

        [CustomField("wetSignatureApprovers")]
        public List<WetSignatureApproverMobileDTO>? WetSignatureApprovers { get; set; }

        [CustomField("senderProxy")]
        public AppointmentMobileDTO? SenderProxy { get; set; }

        [CustomField("outgoingCorrespondenceAttachmentsDescriptions")]
        public List<string>? AttachmentsDescriptions { get; set; }

        /// <summary>
        /// The sender's approvement slot uses the same slot type as the approval commands, such as
        /// AcceptDocumentCommandMobileDTO.
        /// </summary>
        [CustomField("senderApprovementSlot")]
        public ApprovementSlotMobileDTO? SenderApprovementSlot { get; set; }
    }
}
