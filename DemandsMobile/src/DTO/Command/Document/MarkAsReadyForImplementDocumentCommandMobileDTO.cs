/*
 * Marks implementation as ready for either a plain slot or a delegation, with a comment and a
 * nested scanned-document step.
 */
using System;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    public class MarkAsReadyForImplementDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary>
        /// Delegation takes priority over Slot: if Delegation has a TaskId that value is used,
        /// otherwise Slot's, and the result is null when both are absent.
        /// </summary>
        public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

        public ImplementationSlotMobileDTO Slot { get; set; }

        public ImplementationDelegationMobileDTO Delegation { get; set; }

        public string Comment { get; set; }

        public AttachScannedDocumentCommandMobileDTO AttachScannedDocumentOrderCommand { get; set; }

        public override string CommandTypeName => "MarkAsReadyForImplementDocumentCommand";
    }
}
