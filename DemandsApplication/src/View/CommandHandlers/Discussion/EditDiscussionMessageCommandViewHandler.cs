/*
 * Edits the text and attachments of a discussion message on behalf of one of the current user's
 * profiles, then returns a refreshed view DTO of that message. ExecuteAsync checks the input and
 * permission, saves the edit, reloads the detailed message and maps it with download queries. The
 * same CanExecute rule gates both the edit and GetDraft, so the returned DTO carries an edit draft
 * only while the caller may still edit.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.QueryHandlers.Discussion;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.CommandHandlers.Discussion
{
    public class EditDiscussionMessageCommandViewHandler : CommandHandler<EditDiscussionMessageCommandViewDTO>
    {
        private readonly IDocumentService _documentApi;
        private readonly DiscussionService _discussionService;
        private readonly IUserService _userService;
        private readonly DownloadDiscussionAttachmentQueryViewHandler _downloadDiscussionAttachmentQueryHandler;
        private readonly DeleteDiscussionMessageCommandViewHandler _deleteDiscussionMessageCommandViewHandler;

        public EditDiscussionMessageCommandViewHandler(IDocumentService documentApi, DiscussionService discussionService, 
            IUserService userService, DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler,
            DeleteDiscussionMessageCommandViewHandler deleteDiscussionMessageCommandViewHandler)
        {
            _documentApi = documentApi;
            _discussionService = discussionService;
            _userService = userService;
            _downloadDiscussionAttachmentQueryHandler = downloadDiscussionAttachmentQueryHandler;
            _deleteDiscussionMessageCommandViewHandler = deleteDiscussionMessageCommandViewHandler;
        }

        public override async Task<object?> ExecuteAsync(EditDiscussionMessageCommandViewDTO request, CancellationToken ct)
        {
            // A request fails only when the text is blank and there are also no attachments, so
            // either one alone is enough.
            if (request.Text.IsNullOrWhiteSpace() && !request.Attachments.Any())
                throw new ValidationException("Текст сообщения не может быть пустым");

            // The result is null when no profile of the current user has this id, and
            // SingleOrDefault throws if more than one does.
            Profile? profile = _userService.User.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == request.ProfileId);

            var message = await _discussionService.Get(request.MessageId);

            // Every refusal, whether the message is deleted or was sent by someone else, ends in
            // the same ValidationException with no message text.
            if (!CanExecute(message, profile))
                throw new ValidationException();

            message.Text = request.Text;
            // The attachment list is replaced as a whole, so any attachment left out of the
            // request is removed from the message.
            message.Attachments = request.Attachments.Select(x => x.ToModel()).ToList();
            await _discussionService.Edit(message);

            var document = await _documentApi.Get(message.DocumentId);
            // The message is reloaded in detailed form after Edit, so the view is built from
            // stored state and not from the object edited above.
            message = await _discussionService.GetDetailed(request.MessageId);
            DiscussionMessageViewDTO dto = message.ToViewDTOWithDownloadAttachmentQueries(_downloadDiscussionAttachmentQueryHandler, document, profile);

            dto.EditDiscussionMessageCommand = GetDraft(message, profile);
            dto.DeleteDiscussionMessageCommand = _deleteDiscussionMessageCommandViewHandler.GetDraft(message, profile);

            return dto;
        }
        /// <summary>
        /// Returns null when the profile may not edit the message, so the command is absent from
        /// the view.
        /// </summary>
        public EditDiscussionMessageCommandViewDTO? GetDraft(DiscussionMessage message, Profile profile)
        {
            if (!CanExecute(message, profile))
                return null;

            return new EditDiscussionMessageCommandViewDTO
            {
                MessageId = message.Id,
                ProfileId = profile.Id
            };
        }
        /// <summary>
        /// A deleted message cannot be edited. Otherwise the message's sender profile and the given
        /// profile must have the same RealEmployee, compared with ==, so the sender does not have
        /// to be this exact profile.
        /// </summary>
        private static bool CanExecute(DiscussionMessage message, Profile profile)
        {
            if (message.DeleteTime != null)
                return false;

            return message.SenderProfile.RealEmployee == profile.RealEmployee;
        }
    }
}
