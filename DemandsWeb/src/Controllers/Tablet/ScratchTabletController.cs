/*
 * Serves the tablet client's file transfers: the supported attachment extensions, document and
 * attachment downloads in normal and scratchless forms, a document with its signature regions, and
 * scratch file download and upload. Each file action records the document, attachment or file id
 * in Serilog's diagnostic context before it calls ScratchTabletService. Plain downloads are
 * wrapped in DemandsFileResult, while the signature-region and scratch downloads return the
 * service's DTO for serialization.
 */
using Demands.Tablet.DTO;
using Demands.Application.Tablet;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;
using Serilog;

namespace Demands.Web.Controllers.Tablet;

[Route("tablet/api/v1/ScratchClientTabletService")]
public sealed class ScratchTabletController : BaseTabletController
{
	readonly ScratchTabletService _scratchService;
	readonly IDiagnosticContext _diagnosticContext;

	[HttpGet]
	[Route("GetSupportedAttachmentExtensions")]
	public List<string> GetSupportedAttachmentExtensions()
	{
		return _scratchService.GetSupportedAttachmentExtensions();
	}

	[HttpGet]
	[Route("DownloadDocumentScratchless")]
	public async Task<DemandsFileResult> DownloadDocumentScratchless(Guid documentId, CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(documentId);
		return new DemandsFileResult(await _scratchService.DownloadDocumentScratchless(documentId, ct));
	}

	[HttpGet]
	[Route("DownloadDocument")]
	public async Task<DemandsFileResult> DownloadDocument(Guid documentId, CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(documentId);
		return new DemandsFileResult(await _scratchService.DownloadDocument(documentId, ct));
	}

	[HttpGet]
	[Route("DownloadDocumentWithSignatureRegions")]
	public async Task<DocumentFileTabletDTO> DownloadDocumentWithSignatureRegions(Guid documentId, CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(documentId);
		return await _scratchService.DownloadDocumentWithSignatureRegions(documentId, ct);
	}

	[HttpGet]
	[Route("DownloadAttachment")]
	public async Task<DemandsFileResult> DownloadAttachment(Guid documentId, Guid attachmentId, CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(documentId);
		// Attachment actions log both ids, so a failing request names the document as well as the
		// attachment.
		_diagnosticContext.SetAttachmentId(attachmentId);
		return new DemandsFileResult(await _scratchService.DownloadAttachment(documentId, attachmentId, ct));
	}

	[HttpGet]
	[Route("DownloadAttachmentScratchless")]
	public async Task<DemandsFileResult> DownloadAttachmentScratchless(Guid documentId, Guid attachmentId, CancellationToken ct)
	{
		_diagnosticContext.SetDocumentId(documentId);
		_diagnosticContext.SetAttachmentId(attachmentId);
		return new DemandsFileResult(await _scratchService.DownloadAttachmentScratchless(documentId, attachmentId, ct));
	}

	[HttpGet]
	[Route("DownloadScratch")]
	public async Task<StorageFileTabletDTO> DownloadScratch(Guid fileId, CancellationToken ct)
	{
		_diagnosticContext.Set("FileId", fileId);
		return await _scratchService.DownloadScratch(fileId, ct);
	}

	[HttpPost]
	[Route("UploadScratch")]
	public async Task UploadScratch(StorageFileTabletDTO dto, CancellationToken ct)
	{
		// The id and name come from the uploaded DTO and are logged before the upload, so they are
		// present even if the upload fails.
		_diagnosticContext.Set("FileId", dto.Id);
		_diagnosticContext.Set("FileName", dto.FileName);
		await _scratchService.UploadScratch(dto, ct);
	}

	/// <summary>
	/// The constructor only stores the injected service and context. The class is sealed, so its
	/// actions cannot be overridden.
	/// </summary>
	public ScratchTabletController(ScratchTabletService scratchService, IDiagnosticContext diagnosticContext)
	{
		_scratchService = scratchService;
		_diagnosticContext = diagnosticContext;
	}
}
