/*
 * Posts a discussion message on a document for the current user. It resolves the user's profile on
 * the document, verifies that profile may send messages there, and rewrites self-addressed
 * receivers to the sender's employee id. It then builds and validates the message, replaces any
 * quote with the stored message, and sends it through DiscussionService. The returned view DTO
 * carries attachment download queries plus edit and delete drafts. GetDraft returns a command
 * preset with only the document id.
 */
using System.Linq;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO;
using Demands.Application.View.QueryHandlers.Discussion;
using Demands.Core.Data.API;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Discussion
{
    public class SendDiscussionMessageCommandViewHandler : CommandHandler<SendDiscussionMessageCommandViewDTO>
    {
        private IDocumentService documentApi;
        private IUserService userService;
        private DiscussionService discussionService;
        private DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler;
        private DeleteDiscussionMessageCommandViewHandler deleteDiscussionMessageCommandViewHandler;
        private EditDiscussionMessageCommandViewHandler editDiscussionMessageCommandViewHandler;

        public SendDiscussionMessageCommandViewHandler(IDocumentService documentApi, IUserService userService,
            DiscussionService discussionService, DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler,
            DeleteDiscussionMessageCommandViewHandler deleteDiscussionMessageCommandViewHandler,
            EditDiscussionMessageCommandViewHandler editDiscussionMessageCommandViewHandler)
        {
            this.documentApi = documentApi;
            this.userService = userService;
            this.discussionService = discussionService;
            this.downloadDiscussionAttachmentQueryHandler = downloadDiscussionAttachmentQueryHandler;
            this.deleteDiscussionMessageCommandViewHandler = deleteDiscussionMessageCommandViewHandler;
            this.editDiscussionMessageCommandViewHandler = editDiscussionMessageCommandViewHandler;
        }

        public override async System.Threading.Tasks.Task<object> ExecuteAsync(SendDiscussionMessageCommandViewDTO request, System.Threading.CancellationToken ct)
        {
            Document document = await documentApi.Get(request.DocumentId);
            // The profile resolved here drives the send check, the receiver rewriting and the
            // drafts attached to the result.
            Profile profile = document.GetProfileAndEnsureAccess(userService.User.AggregatedProfile);

            Validate(document, profile);
            // This changes the request's receiver DTOs before they are converted below, so the
            // conversion already sees the sender's employee id on self-addressed entries.
            SetReceivers(request, profile);
            DiscussionMessage message = new DiscussionMessage
            {
                Id = request.MessageId,
                Attachments = request.Attachments.Select(x => x.FromViewDTO()).ToList(),
                DocumentId = request.DocumentId,
                Quote = request.Quote.FromViewDTO(),
                Text = request.Text,
                Receivers = request.Receivers.Select(x => x.FromViewDTO()).ToList()
            };
            // Validation runs on the converted message, after the receiver ids were rewritten.
            ValidateMessage(message);

            // The converted quote is replaced by the stored message with that id. If none is
            // stored, Quote becomes null, and duplicates make SingleOrDefault throw.
            if (request.Quote != null)
            {
                message.Quote = (await DiscussionStorage.Get(new[] { request.Quote.Id })).SingleOrDefault();
            }

            await discussionService.Send(message, document);

            // The download queries and both drafts are built for the sender's profile after Send
            // has run.
            DiscussionMessageViewDTO result = message.ToViewDTOWithDownloadAttachmentQueries(downloadDiscussionAttachmentQueryHandler, document,  profile);
            result.EditDiscussionMessageCommand = editDiscussionMessageCommandViewHandler.GetDraft(message, profile);
            result.DeleteDiscussionMessageCommand = deleteDiscussionMessageCommandViewHandler.GetDraft(message, profile);
            return result;
        }

        private static void SetReceivers(SendDiscussionMessageCommandViewDTO request, Profile profile)
        {
            request.Receivers.ForEach(x =>
            {
                // A receiver whose type parses to SelfAddressed gets the profile's employee id,
                // replacing any ReceiverId it was sent with. Other receivers are left as sent.
                if (x.Type.ToEnum<DiscussionMessageReceiverType>() == DiscussionMessageReceiverType.SelfAddressed)
                {
                    x.ReceiverId = profile.Employee.Id;
                }
            });
        }

        public SendDiscussionMessageCommandViewDTO GetDraft(Document document, Profile profile)
        {
            // Only the document id is set, and profile is not used.
            return new SendDiscussionMessageCommandViewDTO
            {
                DocumentId = document.Id
            };
        }

        private void Validate(Document document, Profile profile)
        {
            if (!document.CanSendDiscussionMessage(profile))
            {
                throw new ValidationException("Пользователь не может отправлять сообщения в данном документе");
            }
        }

        private void ValidateMessage(DiscussionMessage message)
        {
            // For example, [SelfAddressed] passes, [SelfAddressed, another] fails, and several
            // receivers with none self-addressed pass.
            if (message.Receivers.Any(x => x.Type == DiscussionMessageReceiverType.SelfAddressed) && message.Receivers.Count > 1)
            {
                throw new ValidationException("Может существовать только один получатель у сообщения самому себе");
            }
        }
    }
}
