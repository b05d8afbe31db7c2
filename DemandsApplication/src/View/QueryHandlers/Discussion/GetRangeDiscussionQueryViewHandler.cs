/*
 * Returns a slice of a document's discussion as a list of message view DTOs. ExecuteAsync loads
 * the document details and ensures the current user's profile may access the document. It then
 * passes the start and end message ids and AddToCount to DiscussionService.GetRange. GetDraft
 * builds a query that holds only the profile and document ids.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Queries.Discussion;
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
    public class GetRangeDiscussionQueryViewHandler : QueryHandler<GetRangeDiscussionQueryViewDTO>
    {
        private readonly IDocumentService _documentApi;
        private readonly IUserService _userService;
        private readonly Services.DiscussionService _discussionService;

        public override async Task<object> ExecuteAsync(GetRangeDiscussionQueryViewDTO request, CancellationToken ct)
        {
            var documentDetails = await _documentApi.GetDetails(request.DocumentId);
            // The access check comes before any messages are read from the discussion.
            _userService.User.Profile.EnsureAccess(documentDetails.Document);

            return (await _discussionService.GetRange(documentDetails, request.StartMessageId, request.EndMessageId, request.AddToCount))
                .Select(x => ViewDTOExtensions.ToViewDTO(x))
                .ToList();
        }

        /// <summary>
        /// Only ProfileId and DocumentId are set; StartMessageId, EndMessageId and AddToCount keep
        /// their default values.
        /// </summary>
        public GetRangeDiscussionQueryViewDTO GetDraft(Document document, Profile profile)
        {
            return new GetRangeDiscussionQueryViewDTO
            {
                ProfileId = profile.Id,
                DocumentId = document.Id,
            };
        }

        public GetRangeDiscussionQueryViewHandler(IDocumentService documentApi, IUserService userService,
            Services.DiscussionService discussionService)
        {
            _documentApi = documentApi;
            _userService = userService;
            _discussionService = discussionService;
        }
    }
}
