/*
 * Describes one outgoing recipient: the contractor and chosen representatives, the sending type,
 * the delivery methods, and destinations such as email, fax, network folder path, copies number
 * and ISPKIEmail.
 */
using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Mobile.DTO.Documents.Correspondences
{
    public class OutgoingCorrespondenceRecipientMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public ContractorMobileDTO Contractor { get; set; }

        public List<ContractorRepresentativeMobileDTO> ContractorRepresentatives { get; set; }

        public SendingType SendingType { get; set; }

        public List<DeliveryMethod> DeliveryMethods { get; set; }

        public string Email { get; set; }

        public string Fax { get; set; }

        public string NetworkFolderPath { get; set; }

        public int? CopiesNumber { get; set; }

        public string ISPKIEmail { get; set; }

        /// <summary>
        /// Representatives and delivery methods start as empty lists, while the string destinations
        /// and CopiesNumber start null.
        /// </summary>
        public OutgoingCorrespondenceRecipientMobileDTO()
        {
            ContractorRepresentatives = new List<ContractorRepresentativeMobileDTO>();
            DeliveryMethods = new List<DeliveryMethod>();
        }
    }
}
