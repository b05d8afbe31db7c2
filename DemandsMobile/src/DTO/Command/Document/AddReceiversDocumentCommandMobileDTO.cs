/*
 * Adds receivers to a document of a given type and keeps the newly chosen receivers apart from
 * those already present.
 */
using System.Collections.Generic;
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Employee;

namespace Demands.Mobile.DTO.Command.Document
{
    public class AddReceiversDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public DocumentTypeMobileDTO DocumentType { get; set; }

        public List<AppointmentMobileDTO> Receivers { get; set; }

        public List<AppointmentMobileDTO> ExistingReceivers { get; set; }

        public override string CommandTypeName => "AddReceiversDocumentCommand";

        /// <summary>
        /// Both lists begin empty rather than null, so either can be read or appended to on a fresh
        /// instance.
        /// </summary>
        public AddReceiversDocumentCommandMobileDTO()
        {
            Receivers = new List<AppointmentMobileDTO>();
            ExistingReceivers = new List<AppointmentMobileDTO>();
        }
    }
}
