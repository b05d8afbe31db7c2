/*
 * Public attachment endpoints, reachable under two route prefixes that map to the same actions.
 * Upload takes the single file from the form, rejects a missing or zero-length file with
 * ValidationException, streams it into IAttachmentService and returns only the Id of the created
 * record. Download logs the attachment id on the diagnostic context and wraps the service result
 * in DemandsFileResult.
 */
using System.IO;
using Demands.Application.Public.Api;
using Demands.Web.Common;
using Microsoft.AspNetCore.Mvc;
using Serilog;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using System.Linq;
using Demands.Services.Attachments;
using Demands.Web.Common.Filters;
using Demands.Services.Exceptions;

namespace Demands.Web.Public.Controllers.Public;

[Route("public/api/v3/AttachmentApiService")]
[Route("public/api/v3/AttachmentClientApiService")]
public sealed class AttachmentsApiController : BaseApiController
{
    private readonly IAttachmentService _attachmentService;
    private readonly IDiagnosticContext _diagnosticContext;
    
    [HttpPost]
    [AuthorizeImpersonation]
    [DisableRequestSizeLimit]
    [Route("Upload")]
    public async Task<System.Guid> Upload(IFormFile file, System.Threading.CancellationToken ct)
    {
        // The bound parameter is overwritten with the form's only file, whatever field name it was
        // posted under; SingleOrDefault gives null when no file is posted and throws
        // InvalidOperationException when more than one is.
        file = Request.Form.Files.SingleOrDefault();
        if (file == null || file.Length == 0)
        {
            // Both a missing file and a zero-length one end here, before any stream is opened.
            throw new ValidationException("Файл пустой, либо отсутствует");
        }

        // await using disposes the stream asynchronously once Upload has completed.
        await using Stream stream = file.OpenReadStream();
        var createdFile = await _attachmentService.Upload(file.FileName, stream, ct);
        return createdFile.Id;
    }
    
    [HttpGet]
    [Route("Download")]
    public async Task<DemandsFileResult> Download(System.Guid attachmentId, System.Threading.CancellationToken ct)
    {
        _diagnosticContext.SetAttachmentId(attachmentId);
        return new DemandsFileResult(await _attachmentService.Download(attachmentId, ct));
    }
    
    public AttachmentsApiController(
        IAttachmentService attachmentService,
        IDiagnosticContext diagnosticContext)
    {
        _attachmentService = attachmentService;
        _diagnosticContext = diagnosticContext;
    }
}
