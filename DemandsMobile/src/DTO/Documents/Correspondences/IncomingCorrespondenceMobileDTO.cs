/*
 * Incoming correspondence document that adds to the base document the sender contractor, reference
 * and registration numbers and dates, a description, form, page count, attachment description and
 * original-issuing slots.
 */
using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Mobile.DTO.Documents.Correspondences
{
    public class IncomingCorrespondenceMobileDTO : DocumentMobileDTO
    {
        /// <summary>
        /// Each CustomField key is the camelCase property name except here, where the key is
        /// contractorId while the property holds a whole contractor object, and on Form, whose key
        /// is correspondenceForm.
        /// </summary>
        [CustomField("contractorId")]
        public ContractorMobileDTO Contractor { get; set; }

        [CustomField("referenceNumber")]
        public string? ReferenceNumber { get; set; }

        [CustomField("referenceDate")]
        public DateTime? ReferenceDate { get; set; }

        [CustomField("registrationNumber")]
        public string? RegistrationNumber { get; set; }

        [CustomField("registrationDate")]
        public DateTime? RegistrationDate { get; set; }

        [CustomField("description")]
        public string? Description { get; set; }

        /// <summary>
        /// Form is a non-nullable enum, so an unset value reads as the enum's default member.
        /// </summary>
        [CustomField("correspondenceForm")]
        public CorrespondenceForm Form { get; set; }

        [CustomField("documentPagesCount")]
        public int? DocumentPagesCount { get; set; }

        [CustomField("attachmentDescription")]
        public string? AttachmentDescription { get; set; }

        [CustomField("originalIssuing")]
        public List<CorrespondenceOriginalIssueSlotMobileDTO> OriginalIssuing { get; set; }
    }
}
