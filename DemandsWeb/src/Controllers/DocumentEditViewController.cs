/*
 * Supplies the data a document editor needs: an edit blank for an existing document, empty blanks
 * for a type, blanks copied from a prototype or made as an answer to a request, and the list of
 * creatable document types. Blanks for an existing document, a prototype or a request are built in
 * two steps: IDocumentViewService makes a typed query blank from an id, and the private
 * ExecuteQuery runs it through DocumentRequestViewService inside a logging scope. GetBlank and
 * GetDocumentTypesForCreate call their services directly.
 */
using Demands.Application.Public.View;
using Demands.Application.View;
using Microsoft.AspNetCore.Mvc;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Queries;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Demands.Request;

namespace Demands.Web.Controllers
{
    [Route("api/v2/documentEdit")]
    public sealed class DocumentEditViewController : BaseViewController, IViewController
    {
        /// <summary>
        /// These fields are assigned only in the constructor.
        /// </summary>
        private IDocumentViewService _documentViewService;
        private DocumentTypeViewService _documentTypeService;
        private DocumentRequestViewService _documentRequestService;
        private ILogger<DocumentEditViewController> _logger;

        public DocumentEditViewController(
            IDocumentViewService documentViewService,
            DocumentTypeViewService documentTypeService,
            DocumentRequestViewService documentRequestViewService,
            ILogger<DocumentEditViewController> logger)
        {
            _documentViewService = documentViewService;
            _documentTypeService = documentTypeService;
            _documentRequestService = documentRequestViewService;
            _logger = logger;
        }
        
        [HttpGet]
        [Route("Get")]
        public async Task<IActionResult> Get(Guid id, CancellationToken ct)
        {
            // Builds the edit query blank for document id, then runs it like any other query.
            var req = await _documentViewService.GetQueryBlank<GetEditBlankQueryViewDTO>(id);
            
            return await ExecuteQuery(req, ct);
        }

        [HttpGet]
        [Route("GetBlank")]
        public async Task<EditDocumentCommandViewDTO> GetBlank(Guid profileId, Guid documentTypeId)
        {
            // Goes straight to IDocumentViewService.Blank with both ids.
            return await _documentViewService.Blank(profileId, documentTypeId);
        }

        [HttpGet]
        [Route("GetBlankFrom")]
        public async Task<IActionResult> GetPrototypeBlank(Guid profileId, Guid prototypeId, CancellationToken ct)
        {
            // The query blank is built from prototypeId alone.
            var req = await _documentViewService.GetQueryBlank<GetPrototypeBlankQueryViewDTO>(prototypeId);
            
            return await ExecuteQuery(req, ct);
        }

        [HttpGet]
        [Route("GetAnswerBlank")]
        public async Task<IActionResult> GetAnswerBlank(Guid profileId, Guid requestId, CancellationToken ct)
        {
            // The answer blank is built from requestId, which identifies the document being
            // answered.
            var req = await _documentViewService.GetQueryBlank<GetAnswerBlankQueryViewDTO>(requestId);
          
            return await ExecuteQuery(req, ct);
        }

        [HttpGet]
        [Route("GetDocumentTypesForCreate")]
        public List<CreateBlankViewDTO> GetDocumentTypesForCreate()
        {
            // This call is synchronous.
            return _documentTypeService.GetForCreate();
        }

        /// <summary>
        /// Unlike the public ExecuteQuery in DocumentDetailsViewController, this one does no file
        /// or redirect handling and returns every result as an Ok JSON response.
        /// </summary>
        private async Task<IActionResult> ExecuteQuery(IRequestDTO request, CancellationToken ct)
        {
            using (_logger.BeginScope("{@Query}", request))
            {
                _logger.LogInformation("Execute query {@QueryType}", request.RequestName);

                // The request must implement IDocumentRequestDTO, or the cast throws
                // InvalidCastException.
                var result = await _documentRequestService.ExecuteAsync((IDocumentRequestDTO)request, ct);
                
                return Ok(result);
            }
        }
    }
}
