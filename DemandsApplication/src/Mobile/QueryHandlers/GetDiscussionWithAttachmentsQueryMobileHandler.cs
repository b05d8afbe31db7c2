/*
 * Returns the messages that GetMessagesWithAttachments yields for a document, ordered by creation
 * time, as attachment mobile DTOs. ExecuteAsync reloads the details by the query's DocumentId and
 * runs the access check with the user's aggregated profile before reading any messages. FillDraft
 * stamps a draft with the document's id and type id.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Queries;
using Demands.Services;
using Demands.Services.Extensions;
using Document = Demands.Core.Model.Documents.Document;

namespace Demands.Application.Mobile.QueryHandlers
{
    public class GetDiscussionWithAttachmentsQueryMobileHandler : DocumentQueryMobileHandler<GetDiscussionWithAttachmentsQueryMobileDTO>
    {
        private DiscussionService _discussionService;
        private readonly IDocumentService _documentApi;
        private readonly IUserService _userService;

        public GetDiscussionWithAttachmentsQueryMobileHandler(IDocumentService documentApi, IUserService userService, DiscussionService discussionService)
            : base(documentApi, userService)
        {
            _discussionService = discussionService;
            _documentApi = documentApi;
            _userService = userService;
        }


        protected override async Task<object> ExecuteAsync(GetDiscussionWithAttachmentsQueryMobileDTO query, Document document, CancellationToken ct)
        {
            // Details come from query.DocumentId rather than the document argument, so the id set
            // in FillDraft decides what is read.
            var details = await _documentApi.GetDetails(query.DocumentId);
            // Runs before any message is fetched, and its returned profile is not used.
            details.Document.GetProfileAndEnsureAccess(_userService.User.AggregatedProfile);

            var messages = await _discussionService.GetMessagesWithAttachments(details);

            // OrderBy is stable, so messages with equal CreateTime keep the order the service
            // returned.
            return messages
                .OrderBy(x => x.CreateTime)
                .Select(message => message.ToAttachmentsMobileDTO())
                .ToList();
        }


        protected override void FillDraft(GetDiscussionWithAttachmentsQueryMobileDTO draft, Document document, Profile profile)
        {
            // The base fill runs first, and the two ids are then set on top of it.
            base.FillDraft(draft, document, profile);

            draft.DocumentId = document.Id;
            draft.DocumentTypeId = document.Type.Id;
        }
    }
}
