/*
 * Answers the unread discussion count query for one document. It loads the document details by id,
 * runs the access check on the current user's aggregated profile, and returns the discussion
 * service's unread count for those details.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.QueryHandlers.Discussion
{
    /// <summary>How many discussion messages of a document the user has not read yet.</summary>
    public class CountOfUnreadDiscussionQueryViewHandler : QueryHandler<CountOfUnreadDiscussionQueryViewDTO>
    {
        private readonly IDocumentService _documentService;
        private readonly IDiscussionService _discussionService;
        private readonly IUserService _userService;

        public CountOfUnreadDiscussionQueryViewHandler(IDocumentService documentService, IDiscussionService discussionService, IUserService userService)
        {
            _documentService = documentService;
            _discussionService = discussionService;
            _userService = userService;
        }

        public override async Task<object> ExecuteAsync(CountOfUnreadDiscussionQueryViewDTO request, CancellationToken ct)
        {
            var details = await _documentService.GetDetails(request.DocumentId);
            // A missing details record and a details record with no document both end as not
            // found, before any access check runs.
            if (details?.Document == null)
                throw new DocumentNotFoundException();

            // The returned profile is not used here; the call is made before counting so that the
            // access check comes first.
            details.Document.GetProfileAndEnsureAccess(_userService.User.AggregatedProfile);
            return _discussionService.CountOfUnread(details);
        }
    }
}
