/*
 * Collects the string keys for correspondence custom fields. Each key is a compile-time constant,
 * so its value is copied into every place that uses it, and changing it takes effect there only
 * after those places are rebuilt.
 */
namespace Demands.Mobile.DTO.Documents.DocumentMobileFields
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and only code in the same assembly
    /// can use these keys.
    /// </summary>
    class CorrespondenceMobileField
    {
        public const string AttachmentDescription = "attachmentDescription";
        public const string RegistrationNumber = "registrationNumber";
        public const string RegistrationDate = "registrationDate";
        /// <summary>
        /// The value ends in Id while the constant name does not.
        /// </summary>
        public const string Contractor = "contractorId";
        public const string ReferenceNumber = "referenceNumber";
        public const string ReferenceDate = "referenceDate";
        public const string Description = "description";
        public const string CorrespondenceForm = "correspondenceForm";
        public const string DocumentPagesCount = "documentPagesCount";
        public const string OriginalIssuing = "originalIssuing";
        public const string Recipients = "recipients";
        public const string Sender = "sender";
        public const string HasAdditionalAttachments = "hasAdditionalAttachments";
        public const string SenderWetSignatureOnDocumentRequired = "senderWetSignatureOnDocumentRequired";
        public const string SenderWetSignatureOnAttachmentsRequired = "senderWetSignatureOnAttachmentsRequired";
        public const string AuthorIsResponsibleForSending = "authorIsResponsibleForSending";
        public const string WetSignatureApprovers = "wetSignatureApprovers";
        public const string SenderProxy = "senderProxy";
        public const string SenderApprovementSlot = "senderApprovementSlot";
        public const string OutgoingCorrespondenceAttachmentsDescriptions = "outgoingCorrespondenceAttachmentsDescriptions";
        public const string SecretaryIsWetSignatureCollector = "secretaryIsWetSignatureCollector";
    }
}
