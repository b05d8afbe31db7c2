/*
 * Builds the web client's details view of a document. The sealed ExecuteAsync receives the
 * document and its loaded details and wraps the synchronous Execute in a completed task. Execute
 * gathers into one view object the requests offered through DocumentRequestViewService, the
 * signature list types, the discussion counters, the tags and the scratch viewer flags. Handlers
 * for specific document types override Execute; the non-generic handler serves documents of any
 * type.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.View.QueryHandlers
{
    /// <summary>The details of a document of any type for the web client.</summary>
    public class GetDetailsDocumentQueryViewHandler : GetDetailsDocumentQueryViewHandler<Document>
    {
        /// <summary>
        /// Takes the same services as the generic handler, whose constructor is protected, so this
        /// class is how a handler for any document type gets built.
        /// </summary>
        public GetDetailsDocumentQueryViewHandler(IDocumentService documentService, IUserService userService,
            ISignatureSlotListViewService signatureSlotListService, IDiscussionService discussionService,
            ScratchViewService scratchService, DocumentRequestViewService documentRequestService)
            : base(documentService, userService, signatureSlotListService, discussionService, scratchService, documentRequestService)
        {
        }
    }

    /// <summary>
    /// Builds the details view of a document: the document, the commands and queries the user may
    /// send, the signature lists there are, the discussion counters, the tags the user sees and the
    /// scratch viewer flags. Types with more to show override Execute.
    /// </summary>
    public class GetDetailsDocumentQueryViewHandler<TDocument> : DocumentQueryViewHandler<GetDetailsDocumentQueryViewDTO, TDocument>
        where TDocument : Document
    {
        /// <summary>
        /// Set once in the constructor and read on each Execute; they are private, so subclasses
        /// cannot reach them.
        /// </summary>
        private readonly ISignatureSlotListViewService _signatureSlotListService;
        private readonly IDiscussionService _discussionService;
        private readonly ScratchViewService _scratchService;
        private readonly DocumentRequestViewService _documentRequestService;

        protected GetDetailsDocumentQueryViewHandler(IDocumentService documentService, IUserService userService,
            ISignatureSlotListViewService signatureSlotListService, IDiscussionService discussionService,
            ScratchViewService scratchService, DocumentRequestViewService documentRequestService)
            : base(documentService, userService)
        {
            _signatureSlotListService = signatureSlotListService;
            _discussionService = discussionService;
            _scratchService = scratchService;
            _documentRequestService = documentRequestService;
        }

        /// <summary>Deleted documents have no details to show.</summary>
        protected override bool CanExecute(TDocument document, Core.Model.Profiles.Profile profile)
            => document.State != DocumentState.Deleted;

        /// <summary>
        /// Sealed so that subclasses change the view only through Execute, and every result is a
        /// DocumentDetailsViewDTO returned without awaiting.
        /// </summary>
        protected sealed override Task<object> ExecuteAsync(GetDetailsDocumentQueryViewDTO query, TDocument document, DocumentDetails details, CancellationToken ct)
            => Task.FromResult<object>(Execute(query, document, details));

        protected virtual DocumentDetailsViewDTO Execute(GetDetailsDocumentQueryViewDTO query, TDocument document, DocumentDetails details)
        {
            // Drafts come from each handler the resolver offers for this document, with mobile
            // handlers left out, so Commands and Queries hold the web requests the current profile
            // may send.
            var drafts = _documentRequestService.GetDrafts(document);
            // The holder ids filter the tags below: a tag is shown only when its holder id is set
            // and is one of these.
            var holders = UserService.GetHolders();

            // The signature list types, the send-message flag and ProfileId all use User.Profile,
            // while the three discussion counters are read from the loaded details rather than
            // from the document.
            return new DocumentDetailsViewDTO
            {
                Document = document.ToViewDTO(),
                Commands = drafts.OfType<DocumentCommandViewDTO>().ToList(),
                // The client is running the details query already, so it is not offered again.
                Queries = drafts.OfType<DocumentQueryViewDTO>().Where(x => x is not GetDetailsDocumentQueryViewDTO).ToList(),
                SignatureSlotListTypes = _signatureSlotListService.GetListTypes(document, User.Profile),
                UnreadDiscussionMessagesCount = _discussionService.CountOfUnread(details),
                DiscussionMessagesCount = _discussionService.Count(details),
                DiscussionMessagesAttachmentsCount = _discussionService.CountOfAttachments(details),
                CanSendDiscussionMessage = document.CanSendDiscussionMessage(User.Profile),
                Tags = details.Tags.Where(x => x.HolderId.HasValue && holders.Contains(x.HolderId.Value)).Select(x => x.ToViewDTO()).ToList(),
                ProfileId = User.Profile.Id,
                ShowScratchViewer = _scratchService.ShowScratchViewer(document),
                OpenScratchViewer = _scratchService.OpenScratchViewer(document)
            };
        }
    }
}
