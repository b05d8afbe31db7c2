/*
 * Returns an implementation slot to work, with an optional comment.
 */
using System;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    public class ReturnToWorkDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary>
        /// TaskId mirrors Slot.TaskId and is null when Slot is null.
        /// </summary>
        public Guid? TaskId => Slot?.TaskId;

        public ImplementationSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        public override string CommandTypeName => "ReturnToWorkDocumentCommand";
    }
}
