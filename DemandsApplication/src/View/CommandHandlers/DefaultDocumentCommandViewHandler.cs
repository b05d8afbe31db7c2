using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Core;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers
{
    /// <summary>
    /// Handles a web client document command that needs nothing beyond the model command: drafts
    /// are the blanks of the command's action, and running converts the form back to the command.
    /// The document request resolver closes it over each command type, form type and document type.
    /// </summary>
    public sealed class DefaultDocumentCommandViewHandler<TDocumentCommand, TDocumentCommandViewDTO, TDocument>
        : DocumentCommandHandler<TDocumentCommandViewDTO, TDocument>
        where TDocumentCommand : IDocumentCommand
        where TDocumentCommandViewDTO : DocumentCommandViewDTO, new()
        where TDocument : Document
    {
        public DefaultDocumentCommandViewHandler(IUserService userService, IDocumentService documentService)
            : base(userService, documentService)
        {
        }

        protected override async Task ExecuteAsync(TDocumentCommandViewDTO request, TDocument document, CancellationToken ct)
        {
            var command = request.FromCommandViewDTO(document);
            await DocumentService.ExecuteCommand(command);
        }

        protected override async Task<TDocumentCommandViewDTO> SaveDraftAsync(TDocumentCommandViewDTO request, TDocument document)
        {
            var command = request.FromCommandViewDTO(document);
            await CommandDraftService.SaveDraft(command);
            return command.ToCommandViewDTO<TDocumentCommandViewDTO>();
        }

        /// <summary>
        /// The blanks of the command's action when the current profile is offered that action for
        /// the client application; none otherwise.
        /// </summary>
        public override IReadOnlyCollection<TDocumentCommandViewDTO> GetDrafts(TDocument document)
        {
            var action = document.Type.CommandTypeActionMap.GetValueOrDefault(typeof(TDocumentCommand));
            if (action == null || User.Profile == null)
                return Array.Empty<TDocumentCommandViewDTO>();

            var application = UserService.ClientApplication ?? BussinessTransactionContext.ClientApplication;
            if (!document.GetActionsFor(User.Profile, application).Contains(action))
                return Array.Empty<TDocumentCommandViewDTO>();

            return action.CreateBlanks(document, User.Profile, true)
                .OfType<TDocumentCommand>()
                .Select(x => x.ToCommandViewDTO<TDocumentCommandViewDTO>())
                .ToList();
        }
    }
}
