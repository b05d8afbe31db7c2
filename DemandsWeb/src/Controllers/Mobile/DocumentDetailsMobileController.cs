/*
 * Mobile endpoints for one document: details and history queries, signature slot lists, an OnGet
 * call, commands and generic queries. Details and history fetch a prepared query blank from the
 * document service and run it through ExecuteQuery, so they share its logging and result handling.
 * ExecuteQuery turns attachment results into file responses, redirects applauncher: strings and
 * returns anything else as 200. Commands tag the Serilog diagnostic context first and attach the
 * full command to it only when execution fails.
 */
using Demands.Application.Mobile.Services;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Mobile.Common;
using Demands.Mobile.DTO.Command;
using Demands.Mobile.DTO.Queries;
using Demands.Mobile.DTO.Signatures;
using Demands.Request;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Serilog;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using System;
using System.Collections.Generic;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Controllers.Mobile;

[Route("mobile/api/v1/documents")]
public sealed class DocumentDetailsMobileController : BaseMobileController
{
	public DocumentDetailsMobileController(
		DocumentMobileService documentMobileService,
		ISignatureSlotListMobileService signatureSlotListService,
		IDiagnosticContext diagnosticContext,
		ILogger<DocumentDetailsMobileController> logger,
		DocumentRequestMobileService documentRequestMobileService)
	{
		_documentMobileService = documentMobileService;
		_signatureSlotListService = signatureSlotListService;
		_diagnosticContext = diagnosticContext;
		_documentRequestMobileService = documentRequestMobileService;

		_logger = logger;
	}

	[HttpGet]
	[Route("GetDetails")]
	public async Task<IActionResult> GetDetails(Guid id, CancellationToken ct)
	{
		var dto = await _documentMobileService.GetQueryBlank<GetDetailsDocumentQueryMobileDTO>(id);

		return await ExecuteQuery(dto, ct);
	}

	[HttpPost]
	[Route("GetSignatureSlotLists")]
	public async Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotMobileDTO>>>
		GetSignatureSlotLists([FromBody] GetSignatureSlotListsMobileDTO dto)
	{
		return await _signatureSlotListService.GetLists(dto.DocumentId, dto.SignatureSlotListTypes);
	}

	[HttpPost]
	[AuthorizeImpersonation]
	[Route("OnGet")]
	public async Task OnGet(Guid id)
	{
		await _documentMobileService.OnGet(id);
	}

	[HttpGet]
	[Route("GetHistory")]
	public async Task<IActionResult> GetHistory(Guid id, CancellationToken ct)
	{
		var dto = await _documentMobileService.GetQueryBlank<DocumentHistoryQueryMobileDTO>(id);

		return await ExecuteQuery(dto, ct);
	}

	[HttpPost]
	[AuthorizeImpersonation]
	[Route("ExecuteCommand")]
	public async Task ExecuteCommand([FromBody][ModelBinder(BinderType = typeof(DocumentCommandModelMobileBinder))] DocumentCommandMobileDTO dto)
	{
		_diagnosticContext.SetCommandType(dto.CommandTypeName);
		_diagnosticContext.SetDocumentId(dto.DocumentId);

		try
		{
            // CancellationToken.None means the command keeps running if the client disconnects.
            await _documentRequestMobileService.ExecuteAsync(dto, CancellationToken.None);
		}
		catch
		{
			// The full command payload is recorded only on failure, and the exception is then
			// rethrown unchanged.
			_diagnosticContext.SetCommand(dto);
			throw;
		}
	}

	[HttpPost]
	[Route("ExecuteQuery")]
	public async Task<IActionResult> ExecuteQuery([FromBody][ModelBinder(BinderType = typeof(RequestModelBinder))] IRequestDTO request, CancellationToken ct)
	{
		// The @ makes the logger destructure the whole request into every entry written inside
		// this scope.
		using var loggerScope = _logger.BeginScope("{@Query}", request);

		_logger.LogInformation("Execute query {@QueryType}", request.RequestName);

		// The cast throws if the bound request does not implement IDocumentRequestDTO.
		var result = await _documentRequestMobileService.ExecuteAsync((IDocumentRequestDTO)request, ct);

		if (result is AttachmentFile attach)
		{
			// Only a download query with mode "default" is sent as an attachment; every other
			// attachment result is sent inline.
			if (request is DownloadAttachmentQueryMobileDTO downloadQuery && downloadQuery.DownloadMode == "default")
			{
				// Without Inline, the header renders as attachment, and the escaped name turns "a
				// b.pdf" into "a%20b.pdf".
				var contentDisp = new ContentDisposition
				{
					FileName = Uri.EscapeDataString(attach.FileName),
				};
				Response.Headers.Add("Content-Disposition", contentDisp.ToString());
				// The Guid goes out as 32 hex digits, with its dashes removed.
				Response.Headers.Add("X-FileId", attach.Id.ToString().Replace("-", ""));
				// PDF is sent as application/pdf, Excel as application/xlsx, anything else as
				// application/octet-stream.
				return attach.IsPdfDocument()
					? File(attach.FileStream, "application/pdf")
					: File(attach.FileStream, attach.IsExcelDocument()
						? "application/xlsx"
						: "application/octet-stream");
			}

			var contentDisposition = new ContentDisposition
			{
				FileName = Uri.EscapeDataString(attach.FileName),
				Inline = true,
			};
			Response.Headers.Add("Content-Disposition", contentDisposition.ToString());
			Response.Headers.Add("X-FileId", attach.Id.ToString().Replace("-", ""));

			return attach.IsPdfDocument()
				? File(attach.FileStream, "application/pdf")
				: File(attach.FileStream, attach.IsExcelDocument()
					? "application/xlsx"
					: "application/octet-stream");
		}

		// A string that starts with applauncher: goes to the client as a redirect to that URI
		// instead of as data.
		if (result is string s && s.StartsWith("applauncher:"))
		{
			return Redirect(s);
		}

		return Ok(result);
	}

	private DocumentMobileService _documentMobileService;
	private ISignatureSlotListMobileService _signatureSlotListService;
	private IDiagnosticContext _diagnosticContext;
	private DocumentRequestMobileService _documentRequestMobileService;
	private readonly ILogger _logger;
}
