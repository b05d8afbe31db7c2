/*
 * Serves the tablet client's document endpoints: fetching a document, running commands on it,
 * moving files for digital signing, and searching or counting document lists. Each action hands
 * its arguments to DocumentTabletService or DocumentSearchTabletService. Most first write
 * identifying values, such as the document id, into Serilog's diagnostic context so that they
 * appear on the request's log event.
 */
using Demands.Application.Tablet;
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Command;
using Demands.Tablet.DTO.Document;
using Demands.Tablet.DTO.Search;
using Demands.Tablet.Common;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Serilog;

namespace Demands.Web.Controllers.Tablet;

[Route("tablet/api/v1/DocumentClientTabletService")]
public class DocumentTabletController : BaseTabletController
{
	readonly DocumentTabletService _documentService;
	readonly DocumentSearchTabletService _searchService;
	readonly IDiagnosticContext _diagnosticContext;

	[HttpGet]
	[Route("DocumentDetails")]
	[Route("Get")]
	public async Task<DocumentTabletDTO> Get(Guid documentId)
	{
		return await _documentService.Get(documentId);
	}

	[HttpPost]
	[AuthorizeImpersonation]
	[Route("ExecuteCommand")]
	public async Task ExecuteCommand([FromBody] string commandDto)
	{
		// The command arrives as a JSON string inside the body and is parsed a second time here,
		// with JsonDocumentCommandConverter registered for the read. Because of Ignore, null
		// values in the payload leave the matching properties at their defaults.
		var documentCommandTabletConverter = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore
		};
		documentCommandTabletConverter.Converters.Add(new JsonDocumentCommandConverter());
		var command = JsonConvert.DeserializeObject<DocumentCommandTabletDTO>(commandDto, documentCommandTabletConverter)!;
		
		// The type and document id are recorded before execution, so a failed command is still
		// logged with them.
		_diagnosticContext.SetCommandType(command.Type);
		_diagnosticContext.SetDocumentId(command.DocumentId);
		try
		{
			await _documentService.ExecuteCommand(command);
		}
		catch
		{
			// The whole command is attached only when execution fails. The bare throw then
			// rethrows the original exception with its stack trace.
			_diagnosticContext.SetCommand(command);
			throw;
		}
	}

	[HttpGet]
	[Route("DownloadForDigitalSigning")]
	public async Task<DemandsFileResult> DownloadForDigitalSigning(Guid documentId, Guid scratchListId,
		CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(documentId);
		return new DemandsFileResult(await _documentService.DownloadForDigitalSigning(documentId, scratchListId, ct));
	}

	[HttpPost]
	[Route("UploadForDigitalSigning")]
	public async Task UploadForDigitalSigning(StorageFileTabletDTO dto, CancellationToken ct)
	{
		_diagnosticContext.Set("FileId", dto.Id);
		_diagnosticContext.Set("FileName", dto.FileName);
		await _documentService.UploadForDigitalSigning(dto, ct);
	}

	[HttpPost]
	[Route("Search")]
	public async Task<List<DocumentListItemTabletDTO>> Search([FromBody] DocumentSearchOptionsTabletDTO dto,
		CancellationToken ct)
	{
		_diagnosticContext.Set("TabId", dto);
		_diagnosticContext.Set("Skip", dto.Skip);
		_diagnosticContext.Set("Count", dto.Count);
		return await _searchService.Search(dto, ct);
	}

	[HttpPost]
	[Route("Count")]
	public async Task<int> Count([FromBody] DocumentCountOptionsTabletDTO options, CancellationToken ct)
	{
		return await _searchService.Count(options, ct);
	}

	[HttpPost]
	[Route("GetListItem")]
	public async Task<DocumentListItemTabletDTO?> GetListItem([FromBody] GetDocumentFromTabletDTO dto,
		CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(dto.DocumentId);
		return await _searchService.GetListItem(dto);
	}

	[HttpPost]
	[Route("GetFromTab")]
	public async Task<DocumentInTabTabletDTO> GetFromTab([FromBody] GetDocumentFromTabletDTO dto, CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(dto.DocumentId);
		return await _searchService.GetFromTab(dto);
	}

	public DocumentTabletController(DocumentTabletService documentService,
		DocumentSearchTabletService searchService,
		IDiagnosticContext diagnosticContext)
	{
		_documentService = documentService;
		_searchService = searchService;
		_diagnosticContext = diagnosticContext;
	}
}
