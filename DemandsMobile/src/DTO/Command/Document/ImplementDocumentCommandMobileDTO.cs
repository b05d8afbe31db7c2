/*
 * Marks an implementation slot as implemented, with a comment and an optional nested step that
 * attaches a scanned document.
 */
using System;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    public class ImplementDocumentCommandMobileDTO : DocumentCommandMobileDTO, IDisplayCollapsedAfterDelegation
    {
        /// <summary>
        /// Prefers the slot's PersonnalDelegationTaskId and falls back to its TaskId, and the
        /// result is null when there is no Slot.
        /// </summary>
        public Guid? TaskId => Slot?.PersonnalDelegationTaskId ?? Slot?.TaskId;

        public ImplementationSlotMobileDTO Slot { get; set; }

        public string Comment { get; set; }

        public AttachScannedDocumentCommandMobileDTO AttachScannedDocumentCommand { get; set; }

        public override string CommandTypeName => "ImplementDocumentCommand";
    }
}
