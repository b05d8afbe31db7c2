/*
 * Exposes the mobile attachment endpoints: an upload returns the new attachment's Guid, and two
 * download routes return stored files, either as a DemandsFileResult or as an inline file
 * response. Each action passes straight to AttachmentMobileService. The download actions first tag
 * the Serilog diagnostic context with the requested ids so that the request log carries them.
 */
using System;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Demands.Application.Mobile.Services;
using Demands.Web.Common;
using Demands.Web.Common.Filters;
using Serilog;

namespace Demands.Web.Controllers.Mobile;

[Route("mobile/api/v1/attachments")]
public sealed class AttachmentsMobileController : BaseMobileController
{
	private readonly AttachmentMobileService attachmentService;
	private readonly IDiagnosticContext diagnosticContext;

	public AttachmentsMobileController(AttachmentMobileService attachmentService, IDiagnosticContext diagnosticContext)
	{
		this.attachmentService = attachmentService;
		this.diagnosticContext = diagnosticContext;
	}

	[HttpPost]
	[AuthorizeImpersonation]
	[DisableRequestSizeLimit]
	[Route("Upload")]
	public async Task<Guid> Upload(IFormFile file, CancellationToken ct)
	{
		// await using keeps the upload stream open until the service call finishes, then disposes
		// it.
		await using var stream = file.OpenReadStream();

		return await attachmentService.Upload(file.FileName, stream, ct);
	}

	[HttpGet]
	[Route("Download")]
	public async Task<DemandsFileResult> Download(Guid attachmentId, CancellationToken ct)
	{
		diagnosticContext.SetAttachmentId(attachmentId);

		var file = await attachmentService.Download(attachmentId, ct);

		return new(file);
	}

	[HttpGet]
	[Route("DownloadInline")]
	public async Task<IActionResult> DownloadInline(Guid documentId, Guid attachmentId, string extension, CancellationToken ct)
	{
		diagnosticContext.SetDocumentId(documentId);
		diagnosticContext.SetAttachmentId(attachmentId);

		var file = await attachmentService.DownloadInline(documentId, attachmentId, extension, ct);

		// The file name is percent-encoded with Uri.EscapeDataString before it goes into the
		// header, and Inline marks the file for display rather than saving.
		var contentDisposition = new ContentDisposition
		{
			FileName = Uri.EscapeDataString(file.FileName),
			Inline = true
		};
		Response.Headers.Add("Content-Disposition", contentDisposition.ToString());
		// The MIME type comes from the stored file name, not from the extension argument.
		return File(file.FileStream, DemandsFileResult.GetMimeTypeByExt(file.FileName));
	}
}
