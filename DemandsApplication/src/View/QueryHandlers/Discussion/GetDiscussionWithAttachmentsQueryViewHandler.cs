/*
 * Returns the document's discussion messages that DiscussionService gives with attachments, oldest
 * first, each carrying download queries for its files. ExecuteAsync loads the document details and
 * checks access with the current user's aggregated profile. It then fetches the messages, sorts
 * them by CreateTime and converts each one to a view DTO. Download queries come from the injected
 * DownloadDiscussionAttachmentQueryViewHandler, so the download rules are kept in one place.
 * FillDraft adds the document and document type ids to the base draft.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Application.View.QueryHandlers.Discussion;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.QueryHandlers.Discussion
{
    public class GetDiscussionWithAttachmentsQueryViewHandler : DocumentQueryViewHandler<GetDiscussionWithAttachmentsQueryViewDTO>
    {
        private DiscussionService _discussionService;
        private DownloadDiscussionAttachmentQueryViewHandler _downloadDiscussionAttachmentQueryHandler;

        readonly IDocumentService _documentApi;
        readonly IUserService _userService;

        public GetDiscussionWithAttachmentsQueryViewHandler(IDocumentService documentApi, IUserService userService,
            DiscussionService discussionService, 
            DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler) : base(documentApi, userService)
        {
            _discussionService = discussionService;
            _downloadDiscussionAttachmentQueryHandler = downloadDiscussionAttachmentQueryHandler;

            _documentApi = documentApi;
            _userService = userService;
        }

        protected override async Task<object> ExecuteAsync(GetDiscussionWithAttachmentsQueryViewDTO query, Document document, CancellationToken ct)
        {
            // The details are loaded by query.DocumentId rather than taken from the document
            // argument the base class passes in.
            var documentDetails = await _documentApi.GetDetails(query.DocumentId);
            documentDetails.Document.GetProfileAndEnsureAccess(_userService.User.AggregatedProfile);

            // OrderBy is a stable sort, so messages with the same CreateTime keep the order the
            // service returned.
            return (await _discussionService.GetMessagesWithAttachments(documentDetails))
                .OrderBy(x => x.CreateTime)
                .Select(message =>
                {
                    var messageViewDto = message.ToAttachmentsViewDTO();

                    // Each message gets its own list of download queries, built from its
                    // attachments and the document in the loaded details.
                    messageViewDto.DownloadAttachmentQueries =
                        message.GetDownloadAttachmentQueriesViewDTO(_downloadDiscussionAttachmentQueryHandler,
                            documentDetails.Document, _userService.User.Profile);

                    return messageViewDto;
                })
                .ToList();
        }

        protected override void FillDraft(GetDiscussionWithAttachmentsQueryViewDTO draft, Document document, Profile profile)
        {
            // The base fields are filled first, and these two assignments then add the ids that
            // ExecuteAsync needs to reload the document.
            base.FillDraft(draft, document, profile);

            draft.DocumentId = document.Id;
            draft.DocumentTypeId = document.Type.Id;
        }
    }
}
