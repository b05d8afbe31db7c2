/*
 * Edits a document's approval route, holding the approver list, the purposes that may be edited,
 * and the approvement slots that are already started or are to be reset.
 */
using System.Collections.Generic;
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Command.Document
{
    public class EditApprovementDocumentCommandMobileDTO : DocumentCommandMobileDTO
    {
        public override string CommandTypeName => "EditApprovementDocumentCommand";

        /// <summary>
        /// All four lists start empty through their initializers, so none is null on a fresh
        /// instance.
        /// </summary>
        public List<DocumentApproverMobileDTO> Approvers { get; set; } = new List<DocumentApproverMobileDTO>();

        public List<string> EditablePurposes { get; set; } = new List<string>();

        public List<ApprovementSlotMobileDTO> StartedApprovementSlots { get; set; } = new List<ApprovementSlotMobileDTO>();

        public List<ApprovementSlotMobileDTO> ResetApprovementSlots { get; set; } = new List<ApprovementSlotMobileDTO>();
    }
}
