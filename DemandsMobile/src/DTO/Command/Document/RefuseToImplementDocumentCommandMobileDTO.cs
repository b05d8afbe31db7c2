/*
 * Refuses implementation of an implementation slot, with an optional comment.
 */
using System;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    public class RefuseToImplementDocumentCommandMobileDTO : DocumentCommandMobileDTO, IDisplayCollapsedAfterDelegation
    {
        /// <summary>
        /// Uses the same lookup as the implement command: the slot's PersonnalDelegationTaskId
        /// first, then its TaskId, and null when there is no Slot.
        /// </summary>
        public Guid? TaskId => Slot?.PersonnalDelegationTaskId ?? Slot?.TaskId;

        public ImplementationSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        public override string CommandTypeName => "RefuseToImplementDocumentCommand";
    }
}
