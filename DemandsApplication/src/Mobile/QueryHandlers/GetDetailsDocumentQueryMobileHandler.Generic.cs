/*
 * Builds the mobile details view of a document. The async entry point that receives details hands
 * off to the virtual synchronous Execute. That method gathers pending drafts (split into queries
 * and commands), discussion counts, holder-scoped tags, the available signature slot list types
 * and the implementation tasks into one DocumentDetailsMobileDTO. SetDefaultSlots then loads slot
 * lists only for the list types the slot service reported. Each implementation task gets formatted
 * text, a state derived from its slot and delegation states, sorted badges, controllers and
 * implementor views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Mobile.Services;
using Demands.Application.View;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.Queries;
using Demands.Mobile.DTO.Signatures;
using Demands.Mobile.DTO.Signatures.Acquaintances;
using Demands.Mobile.DTO.Signatures.Approvements;
using Demands.Mobile.DTO.Signatures.Implementations;
using Demands.Request;
using Demands.Services;
using Demands.Services.Extensions;
using Document = Demands.Core.Model.Documents.Document;
using DocumentDetailsMobileDTO = Demands.Mobile.DTO.Documents.DocumentDetailsMobileDTO;
using ImplementationState = Demands.Mobile.DTO.Signatures.Implementations.ImplementationState;
using TagMobileDTO = Demands.Mobile.DTO.TagMobileDTO;

namespace Demands.Application.Mobile.QueryHandlers
{
    /// <summary>
    /// The constructor is protected, so instances are only created through a subclass that fixes
    /// TDocument.
    /// </summary>
    public class GetDetailsDocumentQueryMobileHandler<TDocument> : DocumentQueryMobileHandler<GetDetailsDocumentQueryMobileDTO, TDocument>
       where TDocument : Document
    {
        private readonly ISignatureSlotListMobileService _signatureSlotListService;
        private readonly DiscussionService _discussionService;
        private readonly ScratchMobileService _scratchService;
        private readonly DocumentRequestMobileService _documentRequestService;
        /// <summary>
        /// These three are looked up through Service&lt;T&gt; each time they are read, so GetTasks
        /// performs the lookup again on every loop iteration.
        /// </summary>
        private static IDocumentTextFormatter TextFormatter => Service<IDocumentTextFormatter>.GetInstance();
        /// <summary>
        /// Every registered badge provider contributes badges for each task, and their results are
        /// concatenated.
        /// </summary>
        private static IEnumerable<IBadgesViewProvider> BadgesViewProviders => Service<IBadgesViewProvider>.GetAllInstances();
        private static ImplementationMobileService ImplementationMobileService => Service<ImplementationMobileService>.GetInstance();

        protected GetDetailsDocumentQueryMobileHandler(IDocumentService documentService, IUserService userService, ISignatureSlotListMobileService signatureSlotListService, DiscussionService discussionService, ScratchMobileService scratchService, DocumentRequestMobileService documentRequestService)
            : base(documentService, userService)
        {
            _signatureSlotListService = signatureSlotListService;
            _discussionService = discussionService;
            _scratchService = scratchService;
            _documentRequestService = documentRequestService;
        }


        /// <summary>
        /// Sealed, so derived handlers cannot replace this forward. The virtual Execute that takes
        /// details is the member left open for overriding.
        /// </summary>
        protected sealed override Task<object> ExecuteAsync(GetDetailsDocumentQueryMobileDTO query, TDocument document, CancellationToken ct) => base.ExecuteAsync(query, document, ct);


        protected sealed override object Execute(GetDetailsDocumentQueryMobileDTO query, TDocument document) => base.Execute(query, document);

        /// <summary>
        /// No asynchronous work happens here: the synchronous Execute builds the DTO, and AsTask
        /// turns it into the returned task.
        /// </summary>
        protected sealed override Task<object> ExecuteAsync(GetDetailsDocumentQueryMobileDTO query, TDocument document, DocumentDetails details, CancellationToken ct)
        {
            return Execute(query, document, details).AsTask<object>();
        }

       

        /// <summary>
        /// Virtual so subclasses can extend the result. SetDefaultSlots runs last because it reads
        /// SignatureSlotListTypes from the finished DTO.
        /// </summary>
        protected virtual DocumentDetailsMobileDTO Execute(GetDetailsDocumentQueryMobileDTO query, Document document, DocumentDetails details)
        {
            // Drafts are split by type. Document queries go to Queries, except details queries,
            // which keeps this query out of its own list. Document commands go to Commands. A
            // draft of neither type is dropped.
            var drafts = _documentRequestService.GetDrafts(document);
            var queries = drafts
                .OfType<DocumentQueryMobileDTO>()
                .Where(x => !(x is GetDetailsDocumentQueryMobileDTO))
                .ToList();
            var cmds = drafts.OfType<DocumentCommandMobileDTO>().ToList();

            // The three discussion figures are each computed separately from the same details
            // object.
            var unreadMsg = _discussionService.CountOfUnread(details);
            var msgCount = _discussionService.Count(details);
            var msgAttachmentsCount = _discussionService.CountOfAttachments(details);

       
            var tagScope = UserService.GetHolders();
            // Only tags whose holder is in the current user's holder scope are returned.
            // Tags with no holder are skipped.
            var tags = details.Tags.Where(x => x.HolderId.HasValue && tagScope.Contains(x.HolderId.Value)).ToList();

            // The list types returned here decide which slot lists SetDefaultSlots loads.
            var availableSlots = _signatureSlotListService.GetListTypes(document, User.Profile);

            // EditorProfile carries only the first editor profile and is null when the document
            // has none. CanEditTags is always true here, whatever the profile.
            var dto = new DocumentDetailsMobileDTO()
            {
                Document = document.ToMobileDTO(),
                Commands = cmds,
                Queries = queries,
                NoteSticker = document.ToNoteStickerMobileDTO(),
                SignatureSlotListTypes = availableSlots,
                UnreadDiscussionMessagesCount = unreadMsg,
                DiscussionMessagesCount = msgCount,
                DiscussionMessagesAttachmentsCount = msgAttachmentsCount,
                CanSendDiscussionMessage = document.CanSendDiscussionMessage(User.Profile),
                Tags = tags.Select(x => x.ToMobileDTO()).ToList(),
                ProfileId = User.Profile.Id,
                EditorProfile = document.GetEditorProfiles().FirstOrDefault()?.ToMobileDTO(),
                ShowScratchViewer = _scratchService.ShowScratchViewer(document),
                OpenScratchViewer = _scratchService.OpenScratchViewer(document),
                CanEditTags = true,
                ImplementationTasks = GetTasks(document, User.Profile)
            };

            // Must follow the initializer, because it needs dto.SignatureSlotListTypes to be set
            // already.
            SetDefaultSlots(dto, document);

            return dto;
        }


        private void SetDefaultSlots(DocumentDetailsMobileDTO dto, Document document)
        {
            // Approvement being available also loads Preapprovement, and Acquaintance being
            // available also loads PersonalAcquaintance, even when those types are not in the list
            // themselves. Lists for unreported types keep their default value.
            if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Approvement))
            {
                dto.Approvement = _signatureSlotListService.GetList<ApprovementSlotMobileDTO>(document, User.Profile, SignatureSlotListType.Approvement);
                dto.Preapprovement = _signatureSlotListService.GetList<PreapprovementSlotMobileDTO>(document, User.Profile, SignatureSlotListType.Preapprovement);
            }

            if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Acquaintance))
            {
                dto.Acquaintance = _signatureSlotListService.GetList<AcquaintanceSlotMobileDTO>(document, User.Profile, SignatureSlotListType.Acquaintance);
                dto.PersonalAcquaintance = _signatureSlotListService.GetList<AcquaintanceSlotMobileDTO>(document, User.Profile, SignatureSlotListType.PersonalAcquaintance);
            }

            if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Implementation))
            {
                dto.Implementation = _signatureSlotListService.GetList<ImplementationSlotMobileDTO>(document, User.Profile, SignatureSlotListType.Implementation);
            }

            if (dto.SignatureSlotListTypes.Contains(SignatureSlotListType.Empowerment))
            {
                dto.Empowerment = _signatureSlotListService.GetList<EmpowermentSlotMobileDTO>(document, User.Profile, SignatureSlotListType.Empowerment);
            }
        }

        /// <summary>
        /// Produces one DTO per implementation task in the document's task order. An empty task
        /// collection gives an empty list.
        /// </summary>
        private List<ImplementationTaskMobileDTO> GetTasks(Document document, Profile profile)
        {
            var tasks = new List<ImplementationTaskMobileDTO>();

            foreach (var task in document.ImplementationTasks)
            {
                var dto = task.ToMobileDTO();
                // The task text is rewritten so that references to linked documents are formatted,
                // using the document's references and its own id.
                dto.Text = TextFormatter.FormatLinkedDocuments(dto.Text, document.GetReferences(), document.Id);
                // Stored as the enum member's name, not its number.
                dto.ImplementationState = CalculateImplementationState(document, task).ToString();
                // Each badge's color variant is converted by name into PaletteColorVariant, and
                // Enum.Parse throws if no member has the same name. Badges are then ordered by the
                // underlying value of that variant.
                dto.Badges = BadgesViewProviders.SelectMany(x => x.GetBadges(document, task, profile))
                    .Select(x => new BadgeMobileDTO(x.Text, Enum.Parse<PaletteColorVariant>(x.ColorVariant.ToString())))
                    .OrderBy(x => x.ColorVariant)
                    .ToList();

                // Controllers are the owners of control entries whose task is this same task
                // object, compared with ==.
                dto.Controllers = document
                    .ImplementationControl
                    .Where(x => x.ImplementationTask == task)
                    .Select(x => x.Owner.ToMobileDTO())
                    .ToList();

                // The service returns a tuple that is split into the compact appointments view and
                // the compact org-unit view.
                var (compactImplementors, compactOrgUnits) = ImplementationMobileService.GetCompactMobileImplementors(document, task, profile);

                dto.CompactViewImplementorsAppointments = compactImplementors;
                dto.CompactViewImplementorsOrgUnits = compactOrgUnits;


                dto.DetailedViewImplementors = ImplementationMobileService.GetDetailedMobileImplementors(document, task, profile);

                tasks.Add(dto);
            }

            return tasks;
        }

        /// <summary>
        /// Collects the states of this task's slots and of every delegation for this task across
        /// all slots. Union removes repeated source states, and each state is then mapped by name
        /// to the mobile ImplementationState. Example: slot states {SlotAssigned} and delegation
        /// states {DelegationDone} give {SlotAssigned, DelegationDone}. That set fails the first
        /// two checks and the third, so the fourth returns DelegationDone.
        /// </summary>
        private static ImplementationState CalculateImplementationState(Document document, ImplementationTask task)
        {
            var slotsStates = document.Implementation
                .Where(x => x.Task == task)
                .Select(x => x.ImplementationState)
                .Union(
                    document.Implementation
                        .SelectMany(x => x.Delegations)
                        .Where(x => x.Task == task)
                        .Select(x => x.GetCalculatedImplementationState())
                )
                .Select(x => Enum.Parse<ImplementationState>(x.ToString()))
                .ToList();

            // The checks run in order and the first match wins. With no slots and no delegations,
            // All is true on an empty list, so the result is SlotAndDelegationsDone. A non-empty
            // set containing only SlotAssigned gives SlotAssigned.
            if (slotsStates.Count > 0 && slotsStates.All(x => x == ImplementationState.SlotAssigned))
                return ImplementationState.SlotAssigned;

            // Example: {SlotAssigned, SlotAndDelegationsDone} fails the first check and returns
            // SlotAndDelegationsDone here.
            if (slotsStates.All(x => x.In(ImplementationState.SlotAndDelegationsDone, ImplementationState.SlotAssigned)))
                return ImplementationState.SlotAndDelegationsDone;

            // SlotAssignedTaskReturn outranks DelegationDone, so {DelegationDone,
            // SlotAssignedTaskReturn} returns SlotAssignedTaskReturn.
            if (slotsStates.Any(x => x == ImplementationState.SlotAssignedTaskReturn))
                return ImplementationState.SlotAssignedTaskReturn;

            if (slotsStates.Any(x => x == ImplementationState.DelegationDone))
                return ImplementationState.DelegationDone;

            // Reached when some state lies outside the assigned/done pair and none is
            // SlotAssignedTaskReturn or DelegationDone.
            return ImplementationState.Unknown;
        }
    }
}
