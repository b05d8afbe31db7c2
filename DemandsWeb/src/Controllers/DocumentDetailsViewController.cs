/*
 * Serves document details, history, signature slot lists and file downloads, and accepts document
 * commands and drafts. Most read actions first ask IDocumentViewService for a typed query blank
 * for the document id, then pass it to the public ExecuteQuery action, which runs it through
 * DocumentRequestViewService. ExecuteQuery shapes the HTTP response: file results become a file
 * response with Content-Disposition and X-FileId headers, strings starting with "applauncher:"
 * become redirects, and anything else is returned as JSON. Command actions record the command type
 * and document id in the Serilog diagnostic context before running, so that request logs carry
 * them.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Mvc;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Documents;
using Demands.Application.View.DTO.Signatures;
using Demands.Web.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Serilog;
using Demands.Core.Model;
using Demands.Request;
using System.Collections.Generic;
using System;
using System.Net.Http.Headers;
using System.IO;
using Demands.Application.Public.View;

namespace Demands.Web.Controllers
{
    [Route("api/v2/documents")]
    public sealed class DocumentDetailsViewController : BaseViewController, IViewController
    {
        /// <summary>
        /// Builds query blanks and handles GetDocumentId and OnGet.
        /// </summary>
        private readonly IDocumentViewService _documentViewService;
        /// <summary>
        /// Runs document queries, commands and draft saves.
        /// </summary>
        private readonly DocumentRequestViewService _documentRequestViewService;
        private readonly ISignatureSlotListViewService _signatureSlotListService;
        /// <summary>
        /// Serilog request diagnostic context; values set here are attached to the request's
        /// completion log.
        /// </summary>
        private readonly IDiagnosticContext _diagnosticContext;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        public DocumentDetailsViewController(
            IDocumentViewService documentViewService,
            ISignatureSlotListViewService signatureSlotListService,
            IDiagnosticContext diagnosticContext,
            ILogger<DocumentDetailsViewController> logger,
            DocumentRequestViewService documentRequestViewService)
        {
            _documentViewService = documentViewService;
            _signatureSlotListService = signatureSlotListService;
            _diagnosticContext = diagnosticContext;
            _logger = logger;
            _documentRequestViewService = documentRequestViewService;
        }

        [HttpGet]
        [Route("GetDetails")]
        public async Task<IActionResult> GetDetails(Guid id, CancellationToken ct)
        {
            // Routing the blank through ExecuteQuery instead of calling the service directly gives
            // it the same logging scope and response shaping as a direct ExecuteQuery call.
            var req = await _documentViewService.GetQueryBlank<GetDetailsDocumentQueryViewDTO>(id);
            
            return await ExecuteQuery(req, ct);
        }

        [HttpGet]
        [Route("GetDocumentId")]
        public async Task<Guid> GetDocumentId(string number)
        {
            return await _documentViewService.GetDocumentId(number);
        }

        [HttpPost]
        [Route("GetSignatureSlotLists")]
        public async Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotViewDTO>>> GetSignatureSlotLists([FromBody]GetSignatureSlotListsViewDTO dto)
        {
            // Returns the lists keyed by slot list type, using the document id and requested list
            // types from the posted body.
            return await _signatureSlotListService.GetLists(dto.DocumentId, dto.SignatureSlotListTypes);
        }

        [HttpPost]
        [AuthorizeImpersonation]
        [Route("OnGet")]
        public async Task OnGet(Guid id)
        {
            // The id is read from the raw request body, and it replaces any value bound to the
            // parameter. The body must be a bare Guid string, or the Guid constructor throws
            // FormatException.
            var content = await new StreamReader(HttpContext.Request.Body).ReadToEndAsync();
            id = new Guid(content);
            await _documentViewService.OnGet(id);
        }

        [HttpGet]
        [Route("GetHistory")]
        public async Task<IActionResult> GetHistory(Guid id, CancellationToken ct)
        {
            var req = await _documentViewService.GetQueryBlank<DocumentHistoryQueryViewDTO>(id);
            
            return await ExecuteQuery(req, ct);
        }

        [HttpPost]
        [AuthorizeImpersonation]
        [Route("ExecuteCommand")]
        public async Task ExecuteCommand(
            [ModelBinder(BinderType = typeof(DocumentCommandModelBinder))] DocumentCommandViewDTO dto)
        {
            // Both values are set before execution, so they are present in the request log even
            // when the command fails.
            _diagnosticContext.SetCommandType(dto.Type);
            _diagnosticContext.SetDocumentId(dto.DocumentId);
            try
            {
                // CancellationToken.None is passed, so the command is not cancelled by a token
                // from this request.
                await _documentRequestViewService.ExecuteAsync(dto, CancellationToken.None);
            }
            catch
            {
                // Only a failing command is attached in full to the diagnostic context. The bare
                // throw then rethrows the original exception with its stack trace.
                _diagnosticContext.SetCommand(dto);
                throw;
            }
        }

        [HttpGet]
        [Route("ExecuteQuery")]
        public async Task<IActionResult> ExecuteQuery([FromQuery][ModelBinder(BinderType = typeof(RequestModelBinder))] IRequestDTO request, CancellationToken ct)
        {
            // Every log entry inside this block carries the serialized request as its Query
            // property.
            using (_logger.BeginScope("{@Query}", request))
            {
                _logger.LogInformation("Execute query {@QueryType}", request.RequestName);

                // The request must implement IDocumentRequestDTO, or this cast throws
                // InvalidCastException before anything runs.
                var result = await _documentRequestViewService.ExecuteAsync((IDocumentRequestDTO)request, ct);
                if (request is DownloadForDigitalSigningDocumentQueryViewDTO)
                {
                    // Lets cross-origin browser scripts read the X-FileId header added below for
                    // signing downloads.
                    Response.Headers.Add("Access-Control-Expose-Headers", "X-FileId");
                }
               
                if (result is AttachmentFile file)
                {
                    // Disposition is "inline" by default. FileName and FileNameStar are both set
                    // so that clients reading either form get the name.
                    var contentDisposition = new ContentDispositionHeaderValue("inline")
                    {
                        FileName = file.FileName,
                        FileNameStar = file.FileName
                    };
                    
                    // Only a DownloadAttachment request with DownloadMode exactly "default"
                    // switches to "attachment"; any other mode stays inline.
                    if (request is DownloadAttachmentQueryViewDTO downloadAttachmentViewDTO &&
                        downloadAttachmentViewDTO.DownloadMode == "default")
                        contentDisposition.DispositionType = "attachment";

                    Response.Headers.Add("Content-Disposition", contentDisposition.ToString());
                    // The file Guid is sent without hyphens, so the default 36-character form
                    // becomes 32 hex characters.
                    Response.Headers.Add("X-FileId", new StringValues(file.Id.ToString().Replace("-", "")));
                    return File(file.FileStream, DemandsFileResult.GetMimeTypeByExt(file.FileName));
                }

                // A string result with this prefix is sent as a redirect instead of as a JSON
                // body.
                if (result is string stringResult && stringResult.StartsWith("applauncher:"))
                {
                    return Redirect(stringResult);
                }

                return Ok(result);
            }
        }

        [HttpPost]
        [AuthorizeImpersonation]
        [Route("SaveCommandDraft")]
        public async Task<DocumentCommandViewDTO> SaveCommandDraft(
            [ModelBinder(
                BinderType = typeof(DocumentCommandModelBinder))]
            DocumentCommandViewDTO dto)
        {
            // Same diagnostic tagging as ExecuteCommand, but there is no catch, so a failed draft
            // save does not attach the full command.
            _diagnosticContext.SetCommandType(dto.Type);
            _diagnosticContext.SetDocumentId(dto.DocumentId);
            return await _documentRequestViewService.SaveCommandDraftAsync(dto);
        }

        [HttpGet]
        [Route("DownloadDetachedDigitalSignatures")]
        public async Task<IActionResult> DownloadDetachedDigitalSignatures([FromQuery] Guid documentId, CancellationToken ct)
        {
            // Uses the same blank-then-ExecuteQuery path, so a file result comes back with the
            // download headers.
            var req = await _documentViewService.GetQueryBlank<DownloadDetachedDigitalSignaturesDocumentQueryViewDTO>(documentId);

            return await ExecuteQuery(req, ct);
        }
    }
}
