/*
 * Marks a batch of discussion messages on one document as read and returns them as view DTOs.
 * ExecuteAsync loads the document through the document service and the messages by id from
 * DiscussionStorage. It rejects the whole batch if any message belongs to another document, and
 * only then passes both to DiscussionService.MarkAsRead. GetDraft builds a request that carries
 * the document and profile ids.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.Discussion;
using Demands.Core.Data.API;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.CommandHandlers.Discussion
{
    public class MarkAsReadDiscussionCommandViewHandler : CommandHandler<MarkAsReadDiscussionCommandViewDTO>
    {
        private readonly IDocumentService _documentApi;
        private readonly DiscussionService _discussionService;

        public MarkAsReadDiscussionCommandViewHandler(IDocumentService documentApi, DiscussionService discussionService)
        {
            _documentApi = documentApi;
            _discussionService = discussionService;
        }

        public override async Task<object?> ExecuteAsync(MarkAsReadDiscussionCommandViewDTO request, CancellationToken ct)
        {
            Document document = await _documentApi.Get(request.DocumentId);
            var messages = await DiscussionStorage.Get(request.MessagesIds);
            // One message from another document is enough to throw InvalidOperationException
            // before anything is marked. An empty id list passes this check.
            if (messages.Any(x => x.DocumentId != document.Id))
                throw new InvalidOperationException();

            await _discussionService.MarkAsRead(document, messages);

            // Select is lazy, so the DTOs are produced when the caller enumerates the result,
            // after MarkAsRead has finished.
            var messagesDtoList = messages.Select(x => x.ToViewDTO());
            return messagesDtoList;
        }

        /// <summary>
        /// Always returns a draft with no permission condition. MessagesIds is not set here.
        /// </summary>
        public MarkAsReadDiscussionCommandViewDTO GetDraft(Document document, Profile profile)
        {
            return new MarkAsReadDiscussionCommandViewDTO
            {
                ProfileId = profile.Id,
                DocumentId = document.Id
            };
        }
    }
}
