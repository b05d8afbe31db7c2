/*
 * Searches a document's discussion for a term and returns one page of matching messages along with
 * an attachment count. ExecuteAsync loads the document details and finds the profile through which
 * the current user may access the document. It makes that profile the user's operation profile,
 * then runs DiscussionService.Search with the term and the Skip and Count paging values. Each hit
 * becomes a view DTO with download queries for its attachments and with edit and delete command
 * drafts from the injected command handlers. GetDraft builds a query that holds only the profile
 * and document ids.
 */
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers.Discussion;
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
    public class SearchDiscussionQueryViewHandler : QueryHandler<SearchDiscussionQueryViewDTO>
    {
        private IDocumentService _documentApi;
        private IUserService _userService;
        private Services.DiscussionService _discussionService;
        private DownloadDiscussionAttachmentQueryViewHandler _downloadDiscussionAttachmentQueryHandler;
        private EditDiscussionMessageCommandViewHandler _editDiscussionMessageCommandViewHandler;
        private DeleteDiscussionMessageCommandViewHandler _deleteDiscussionMessageCommandViewHandler;
        
        public SearchDiscussionQueryViewHandler(IDocumentService documentApi, IUserService userService, Services.DiscussionService discussionService, DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler, EditDiscussionMessageCommandViewHandler editDiscussionMessageCommandViewHandler, DeleteDiscussionMessageCommandViewHandler deleteDiscussionMessageCommandViewHandler)
        {
            _documentApi = documentApi;
            _userService = userService;
            _discussionService = discussionService;
            _downloadDiscussionAttachmentQueryHandler = downloadDiscussionAttachmentQueryHandler;
            _editDiscussionMessageCommandViewHandler = editDiscussionMessageCommandViewHandler;
            _deleteDiscussionMessageCommandViewHandler = deleteDiscussionMessageCommandViewHandler;
        }

        public override async Task<object> ExecuteAsync(SearchDiscussionQueryViewDTO request, CancellationToken ct)
        {
            var user = _userService.User;

            var documentDetails = await _documentApi.GetDetails(request.DocumentId);
            var profile = documentDetails.Document.GetProfileAndEnsureAccess(user.AggregatedProfile);
            // The operation profile is switched before the result is built, and the result's
            // ProfileId is read from the user after this call.
            user.SetOperationProfile(profile.Id);

            var messages = await _discussionService.Search(documentDetails, request.Term, request.Skip, request.Count);

            return new DiscussionSearchResultViewDTO
            {
                ProfileId = user.ProfileId,

                TotalAttachmentsCount = _discussionService.CountOfAttachments(documentDetails),

                Messages = messages
                    .Select(x =>
                    {
                        // Download queries are built with user.Profile, while the edit and delete
                        // drafts use the profile found for this document.
                        var messageViewDto = ViewDTOExtensions.ToViewDTOWithDownloadAttachmentQueries(x, _downloadDiscussionAttachmentQueryHandler, documentDetails.Document, user.Profile);
                        messageViewDto.EditDiscussionMessageCommand = _editDiscussionMessageCommandViewHandler.GetDraft(x, profile);
                        messageViewDto.DeleteDiscussionMessageCommand = _deleteDiscussionMessageCommandViewHandler.GetDraft(x, profile);
                        return messageViewDto;
                    }).ToList(),
            };
        }

        /// <summary>
        /// Term, Skip and Count are left at their default values; only the profile and document ids
        /// are filled in.
        /// </summary>
        public SearchDiscussionQueryViewDTO GetDraft(Document document, Profile profile)
        {
            return new SearchDiscussionQueryViewDTO
            {
                ProfileId = profile.Id,
                DocumentId = document.Id,
            };
        }
    }
}
