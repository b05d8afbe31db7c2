/*
 * Returns an implementation slot to work, with an optional comment and a list of revoked slots.
 */
using System;
using System.Collections.Generic;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    public class BackToWorkDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary>
        /// TaskId is read from Slot on each access and is null when Slot is null.
        /// </summary>
        public Guid? TaskId => Slot?.TaskId;

        public ImplementationSlotMobileDTO Slot { get; set; }

        public string? Comment { get; set; }

        public List<ImplementationSlotMobileDTO> RevokedSlots { get; set; }

        public override string CommandTypeName => "BackToWorkDocumentCommand";

        /// <summary>
        /// RevokedSlots starts as an empty list rather than null.
        /// </summary>
        public BackToWorkDocumentCommandMobileDTO()
        {
            RevokedSlots = new List<ImplementationSlotMobileDTO>();
        }
    }
}
