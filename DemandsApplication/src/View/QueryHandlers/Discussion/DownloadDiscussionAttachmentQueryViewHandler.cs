/*
 * Serves a file attached to a message in a document's discussion. ExecuteAsync checks access to
 * the document against the handler's User and against the current user's aggregated profile. It
 * then loads the document details, finds the message and the attachment by id, builds a draft of
 * the allowed download modes, validates the query against that draft and downloads the file.
 * CreateDraft, CanDownloadVerified, Validate and Download come from
 * DownloadAttachmentBaseQueryViewHandler. Other discussion handlers here keep an instance of this
 * handler and pass it along when they build message views.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Profiles;
using Demands.Services.Events;

namespace Demands.Application.View.QueryHandlers.Discussion
{
    public class DownloadDiscussionAttachmentQueryViewHandler : DownloadAttachmentBaseQueryViewHandler<DownloadDiscussionAttachmentQueryViewDTO, Document>
    {
        DiscussionService _discussionService;
        IUserService _userService;
        IDocumentService _documentApi;

        protected override async Task<object> ExecuteAsync(DownloadDiscussionAttachmentQueryViewDTO query, Document document, CancellationToken ct)
        {
            // The draft is built from the profile returned here, so the offered download modes
            // depend on it.
            var profile = document.GetProfileAndEnsureAccess(User);
            var documentDetails = await _documentApi.GetDetails(query.DocumentId);
            documentDetails.Document.GetProfileAndEnsureAccess(_userService.User.AggregatedProfile);
            var discussionMessage = await _discussionService.GetMessage(documentDetails, query.DiscussionMessageId);
            // If the message is not found, the ?. yields a null attachment instead of throwing at
            // this point.
            var attachment = discussionMessage?.Attachments.FirstOrDefault(x => x.Id == query.AttachmentId);

            var draft = GetDraft(document, profile, attachment);

            // Validation runs against the draft built just above, so the draft has to exist first.
            Validate(query, draft);

            AttachmentFile attachmentFile = await Download(attachment, query.DownloadMode, document, ct);

            // A null result from Download is reported as a missing entity.
            if (attachmentFile == null)
                throw new EntityNotFoundException();

            return attachmentFile;
        }
        
        public DownloadDiscussionAttachmentQueryViewDTO GetDraft(Document document, Profile profile, Attachment attachment)
        {
            var draft = CreateDraft(attachment, document, profile);

            // "verified" is added only when the base check allows it. Otherwise the modes are
            // whatever CreateDraft put in.
            if (CanDownloadVerified(attachment, document, profile))
            {
                draft.AvailableDownloadModes.Add("verified");
            }

            // The base draft's fields are copied into a query of this handler's own type, so
            // callers get a DownloadDiscussionAttachmentQueryViewDTO.
            return new DownloadDiscussionAttachmentQueryViewDTO(){
                ProfileId = draft.ProfileId,
                DocumentId = draft.DocumentId,
                DocumentTypeId = draft.DocumentTypeId,
                AttachmentId = draft.AttachmentId,
                AvailableDownloadModes = draft.AvailableDownloadModes,
                DownloadMode = draft.DownloadMode,
                ForcedDownloadMode = draft.ForcedDownloadMode,
                PreviewExtension = draft.PreviewExtension
            };
        }

        public DownloadDiscussionAttachmentQueryViewHandler(DiscussionService discussionService, IUserService userService, IDocumentService documentApi)
        {
            _discussionService = discussionService;
            _userService = userService;
            _documentApi = documentApi;
        }
    }
}
