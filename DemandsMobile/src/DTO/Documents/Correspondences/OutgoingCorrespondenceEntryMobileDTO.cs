/*
 * Outgoing correspondence entry: a document with a registration date and number, an attachment
 * description, an optional sender appointment and recipients, whose type is declared alongside and
 * keeps only an id, a contractor and contractor representatives.
 */
using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.Documents.Contractors;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Documents.Correspondences
{
    public class OutgoingCorrespondenceEntryMobileDTO : DocumentMobileDTO
    {
        [CustomField("registrationDate")]
        public DateTime? RegistrationDate { get; set; }

        [CustomField("registrationNumber")]
        public string? RegistrationNumber { get; set; }

        [CustomField("attachmentDescription")]
        public string? AttachmentDescription { get; set; }

        [CustomField("sender")]
        public AppointmentMobileDTO? Sender { get; set; }

        /// <summary>
        /// Recipients has no initializer and starts null, whereas each recipient's
        /// ContractorRepresentatives starts empty.
        /// </summary>
        [CustomField("recipients")]
        public List<OutgoingCorrespondenceEntryRecipientMobileDTO> Recipients { get; set; }
    }

    /// <summary>
    /// A slimmer counterpart of OutgoingCorrespondenceRecipientMobileDTO, lacking the sending type,
    /// the delivery methods and the destination fields.
    /// </summary>
    public class OutgoingCorrespondenceEntryRecipientMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public ContractorMobileDTO Contractor { get; set; }

        public List<ContractorRepresentativeMobileDTO> ContractorRepresentatives { get; set; }

        public OutgoingCorrespondenceEntryRecipientMobileDTO()
        {
            ContractorRepresentatives = new List<ContractorRepresentativeMobileDTO>();
        }
    }
}
