/*
 * Refuses responsibility for implementation, addressed either to a slot or to a delegation, with a
 * comment.
 */
using System;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Mobile.DTO.Command.Document
{
    public class RefuseToImplementResponsibilityDocumentCommandMobileDTO : DocumentCommandMobileDTO, IDisplayCollapsedAfterDelegation
    {
        /// <summary>
        /// Takes Delegation.TaskId when present and otherwise Slot.TaskId, and unlike the plain
        /// refuse variant it never reads PersonnalDelegationTaskId.
        /// </summary>
        public Guid? TaskId => Delegation?.TaskId ?? Slot?.TaskId;

        public ImplementationSlotMobileDTO Slot { get; set; }

        public ImplementationDelegationMobileDTO Delegation { get; set; }

        public string Comment { get; set; }

        public override string CommandTypeName => "RefuseToImplementResponsibilityDocumentCommand";
    }
}
