/*
 * Bundles everything a document details screen receives in one object: the document, its signature
 * slot lists by kind, the available commands and queries, discussion counters, tags and display
 * flags. It holds no logic, and every value is assigned from outside.
 */
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.OrgStructure.Employee;
using Demands.Mobile.DTO.Queries;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Approvements;
using Demands.Mobile.DTO.Signatures.Implementations;
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents
{
    public class DocumentDetailsMobileDTO : MobileDTO
    {
        /// <summary>
        /// Starts null despite the non-nullable type, because default! only silences the nullable
        /// warning.
        /// </summary>
        public DocumentMobileDTO Document { get; set; } = default!;
        public List<ApprovementSlotMobileDTO> Approvement { get; set; } = new();
        public List<AcquaintanceSlotMobileDTO> Acquaintance { get; set; } = new();
        public List<AcquaintanceSlotMobileDTO> PersonalAcquaintance { get; set; } = new();
        public List<ImplementationSlotMobileDTO> Implementation { get; set; } = new();
        /// <summary>
        /// Unlike the other lists, which start empty, Empowerment starts null until it is assigned.
        /// </summary>
        public List<EmpowermentSlotMobileDTO> Empowerment { get; set; } = default!;
        public List<PreapprovementSlotMobileDTO> Preapprovement { get; set; } = new();
        public List<ImplementationTaskMobileDTO> ImplementationTasks { get; set; } = new();
        /// <summary>
        /// Has no initializer, so it stays null unless assigned.
        /// </summary>
        public NoteStickerMobileDTO? NoteSticker { get; set; }
        public List<DocumentCommandMobileDTO> Commands { get; set; } = new();
        public List<DocumentQueryMobileDTO> Queries { get; set; } = new();
        public bool CanPrototype { get; set; }
        /// <summary>
        /// The three discussion counters default to 0 when never assigned.
        /// </summary>
        public int UnreadDiscussionMessagesCount { get; set; }
        public int DiscussionMessagesCount { get; set; }
        public int DiscussionMessagesAttachmentsCount { get; set; }
        public bool CanSendDiscussionMessage { get; set; }
        public List<TagMobileDTO> Tags { get; set; } = new();
        public Guid ProfileId { get; set; }
        public List<SignatureSlotListType> SignatureSlotListTypes { get; set; } = new();
        /// <summary>
        /// Optional, and it stays null when not assigned.
        /// </summary>
        public ProfileMobileDTO? EditorProfile { get; set; }
        public bool ShowScratchViewer { get; set; }
        public bool OpenScratchViewer { get; set; }
        public bool CanEditTags { get; set; }
    }
}
