/*
 * Site-facing endpoints under api/v2/attachments upload and download attachments. Upload streams
 * the posted form file into the attachment service and returns the new attachment's Guid. Each
 * download action first records its identifiers on the request's Serilog diagnostic context, then
 * calls the attachment or scratch service. Plain Download wraps the result in DemandsFileResult.
 * The inline, diff and scratch actions write their own inline Content-Disposition header and
 * return the file stream with a MIME type that DemandsFileResult.GetMimeTypeByExt picks from the
 * file name.
 */
using System;
using System.Net.Mime;
using Demands.Application.Public.View;
using Demands.Application.View;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;
using Serilog;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using System.IO;
using Demands.Web.Common.Filters;
using Microsoft.AspNetCore.Authorization;

namespace Demands.Web.Controllers;

[Route("api/v2/attachments")]
public sealed class AttachmentsViewController : BaseViewController, IViewController
{
    private readonly IAttachmentViewService _attachmentService;
    private readonly ScratchViewService _scratchViewService;
    private readonly IDiagnosticContext _diagnosticContext;
    
    /// <summary>
    /// DisableRequestSizeLimit removes the server's request body size cap for this action only, so
    /// large files are not rejected before the action runs.
    /// </summary>
    [HttpPost]
    [AuthorizeImpersonation]
    [DisableRequestSizeLimit]
    [Route("Upload")]
    public async Task<System.Guid> Upload(IFormFile file, System.Threading.CancellationToken ct)
    {
        using Stream stream = file.OpenReadStream();
        // The using declaration disposes the stream when the method returns, which is after the
        // awaited Upload completes, so the service must finish reading it within that call.
        return await _attachmentService.Upload(file.FileName, stream, ct);
    }

    [HttpGet]
    [Route("Download")]
    public async Task<DemandsFileResult> Download(System.Guid attachmentId, System.Threading.CancellationToken ct)
    {
        // Setting the id before the call puts it on the request's log event even when Download
        // throws.
        _diagnosticContext.SetAttachmentId(attachmentId);
        return new DemandsFileResult(await _attachmentService.Download(attachmentId, ct));
    }

    [HttpGet]
    [Route("DownloadInline")]
    public async Task<IActionResult> DownloadInline(System.Guid documentId, System.Guid attachmentId, string extension, System.Threading.CancellationToken ct)
    {
        _diagnosticContext.SetDocumentId(documentId);
        _diagnosticContext.SetAttachmentId(attachmentId);
        
        var file = await _attachmentService.DownloadInline(documentId, attachmentId, extension, ct);
        // Uri.EscapeDataString percent-encodes the name so the header value stays ASCII, e.g. "a
        // b.pdf" becomes "a%20b.pdf"; Inline = true makes the header start with "inline" so
        // browsers display rather than save the file.
        var contentDisposition = new ContentDisposition
        {
            FileName = Uri.EscapeDataString(file.FileName),
            Inline = true
        };
        // The header is added by hand because File(stream, contentType) with no download name sets
        // no Content-Disposition; IHeaderDictionary.Add throws if the header is already present.
        Response.Headers.Add("Content-Disposition", contentDisposition.ToString());
        // The MIME type is taken from the unescaped file name, not the encoded header value.
        return File(file.FileStream, DemandsFileResult.GetMimeTypeByExt(file.FileName));
    }

    [HttpGet]
    [Route("DownloadDiff")]
    public async Task<IActionResult> DownloadDiff(System.Guid documentId, System.Guid originalAttachmentId, System.Guid changedAttachmentId, System.Threading.CancellationToken ct = default)
    {
        _diagnosticContext.SetDocumentId(documentId);
        // Named properties are used because this request carries two attachment ids, which a
        // single attachment-id field could not distinguish.
        _diagnosticContext.Set("originalAttachmentId", originalAttachmentId);
        _diagnosticContext.Set("changedAttachmentId", changedAttachmentId);
        
        var file = await _attachmentService.DownloadDiff(documentId, originalAttachmentId, changedAttachmentId, ct);
        var contentDisposition = new ContentDisposition
        {
            FileName = Uri.EscapeDataString(file.FileName),
            Inline = true
        };
        Response.Headers.Add("Content-Disposition", contentDisposition.ToString());
        return File(file.FileStream, DemandsFileResult.GetMimeTypeByExt(file.FileName));
    }
    
    [HttpGet]
    [Route("DownloadFullScratch")]
    public async Task<IActionResult> DownloadFullScratch(System.Guid documentId, System.Guid profileId, System.Threading.CancellationToken ct)
    {
        _diagnosticContext.SetDocumentId(documentId);

        var file = await _scratchViewService.GetFullScratch(documentId, profileId, ct);
        // Unlike the other inline downloads, the header uses the fixed name "attachment", while
        // the MIME type still comes from the file name the scratch service returned.
        var contentDisposition = new ContentDisposition
        {
            FileName = "attachment",
            Inline = true
        };
        Response.Headers.Add("Content-Disposition", contentDisposition.ToString());
        return File(file.FileStream, DemandsFileResult.GetMimeTypeByExt(file.FileName));
    }
    
    public AttachmentsViewController(
        IAttachmentViewService attachmentService,
        ScratchViewService scratchViewService,
        IDiagnosticContext diagnosticContext)
    {
        _attachmentService = attachmentService;
        _scratchViewService = scratchViewService;
        _diagnosticContext = diagnosticContext;
    }
}
