/*
 * Applies a command sent from the tablet to one document inside a transaction keyed by that
 * document's id. The document is reloaded through GetBypassCache, the DTO is turned into a domain
 * command against it, and the command is run through the document service.
 */
using System;
using System.Threading.Tasks;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Tablet.DTO.Command;

namespace Demands.Application.Tablet
{
    public class DocumentCommandTabletHandler : BaseService
    {
        private readonly IDocumentService _documentService;

        public async Task Handle(DocumentCommandTabletDTO dto)
        {
            // The lambda hands the loaded document back to ExecuteTransaction. A missing document
            // throws InvalidOperationException before any command runs.
            await _documentService.ExecuteTransaction(dto.DocumentId, async () =>
            {
                var document = await GetDocument(dto.DocumentId);
                await Handle(dto, document);
                return document;
            });
        }

        private async Task Handle(DocumentCommandTabletDTO dto, Document document)
        {
            DocumentCommand command = dto.FromTabletDTO(document);
            await _documentService.ExecuteCommand(command);
        }

        private async Task<Document> GetDocument(Guid documentId)
        {
            var document = await _documentService.GetBypassCache(documentId);
            if (document == null)
            {
                throw new InvalidOperationException();
            }

            return document;
        }

        public DocumentCommandTabletHandler(IDocumentService documentService)
        {
            _documentService = documentService;
        }
    }
}
