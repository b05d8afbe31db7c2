/*
 * Returns implementation responsibility to work for a slot or a delegation, with a comment.
 */
using System;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    public class ReturnToWorkResponsibilityDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        /// <summary>
        /// Delegation's TaskId takes priority and Slot's is the fallback, so the result is null if
        /// neither yields one.
        /// </summary>
        public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

        public ImplementationSlotMobileDTO Slot { get; set; }

        public ImplementationDelegationMobileDTO Delegation { get; set; }

        public string Comment { get; set; }

        public override string CommandTypeName => "ReturnToWorkResponsibilityDocumentCommand";
    }
}
