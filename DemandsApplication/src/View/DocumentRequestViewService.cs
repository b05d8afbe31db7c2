using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Request;
using Demands.Services;
using Demands.Services.Exceptions;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Application.View
{
    /// <summary>
    /// Runs the web client's requests on documents: finds the handler for the document type and
    /// request name, wraps it in the request's pipelines, and lists the requests a document offers.
    /// </summary>
    public class DocumentRequestViewService
    {
        private readonly IDocumentRequestResolver _requestResolver;
        private readonly IServiceProvider _serviceProvider;
        private readonly RequestPipelineResolver _pipelineResolver;
        private readonly IUserService _userService;

        public DocumentRequestViewService(IDocumentRequestResolver requestResolver, IServiceProvider serviceProvider,
            RequestPipelineResolver pipelineResolver, IUserService userService)
        {
            _requestResolver = requestResolver;
            _serviceProvider = serviceProvider;
            _pipelineResolver = pipelineResolver;
            _userService = userService;
        }

        /// <summary>
        /// Runs the request's handler inside its pipelines; the last pipeline listed runs first.
        /// </summary>
        public async Task<object> ExecuteAsync(IDocumentRequestDTO request, CancellationToken ct)
        {
            var handler = GetHandler(request);

            RequestHandlerDelegate<object> next = () => (Task<object>)handler.ExecuteAsync(request, ct);
            foreach (var pipeline in _pipelineResolver.Get(request).Select(x => (IRequestPipeline)_serviceProvider.GetRequiredService(x)))
            {
                var inner = next;
                next = () => pipeline.HandleAsync(request, inner, ct);
            }

            return await next();
        }

        /// <summary>Stores the command as a draft of its author and returns the stored draft.</summary>
        public async Task<DocumentCommandViewDTO> SaveCommandDraftAsync(DocumentCommandViewDTO command)
        {
            if (GetHandler(command) is not IDocumentCommandDraftHandler handler)
                throw new ValidationException($"Черновик команды {command.RequestName} не сохраняется");

            return (DocumentCommandViewDTO)await handler.SaveDraftAsync(command);
        }

        /// <summary>The web client requests (commands and queries) the current profile may send for the document.</summary>
        public List<IDocumentRequestDTO> GetDrafts(Document document)
            => _requestResolver.GetHandlerTypes(document)
                .Distinct()
                .Select(x => _serviceProvider.GetService(x))
                .OfType<IDocumentRequestHandler>()
                .Where(x => x is not Mobile.IDocumentRequestMobileHandler)
                .SelectMany(x => x.GetDrafts(document))
                .Where(x => x is DocumentQueryViewDTO or DocumentCommandViewDTO)
                .ToList();

        public List<DocumentQueryViewDTO> GetQueryDrafts(Document document)
            => GetDrafts(document).OfType<DocumentQueryViewDTO>().ToList();

        /// <summary>
        /// The edit form of a document not yet stored (a new document or an answer): the blank of
        /// its edit command with the other requests the draft offers.
        /// </summary>
        public Task<EditDocumentCommandViewDTO> GetBlankAsync(Document draft)
        {
            var profile = _userService.User.Profile ?? draft.GetProfile(_userService.User.AggregatedProfile);
            var blank = draft.Type.EditAction.CreateBlanks(draft, profile, true).OfType<EditDocumentCommand>().FirstOrDefault()
                ?? throw new ForbiddenException("Нет доступа к редактированию документа");

            var form = blank.ToCommandViewDTO<EditDocumentCommandViewDTO>();
            var drafts = GetDrafts(draft);
            form.Commands = drafts.OfType<DocumentCommandViewDTO>().Where(x => x is not EditDocumentCommandViewDTO).ToList();
            form.Queries = drafts.OfType<DocumentQueryViewDTO>().ToList();
            return Task.FromResult(form);
        }

        private IRequestHandler GetHandler(IDocumentRequestDTO request)
        {
            var handlerType = _requestResolver.GetHandlerType(request)
                ?? throw new ValidationException($"Запрос {request.RequestName} не поддерживается для документа");
            return (IRequestHandler)_serviceProvider.GetRequiredService(handlerType);
        }
    }
}
