/*
 * Logs attachment downloads as DownloadAttachment access events that carry the attachment's id and
 * file name. Requests in "inline" mode skip the logging.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model;
using Demands.Services;

namespace Demands.Application.View.Pipelines;

public class DownloadAttachmentDocumentAccessHistoryPipeline : DocumentAccessHistoryPipeline<DownloadAttachmentQueryViewDTO>
{
    public override async Task<object> HandleAsync(DownloadAttachmentQueryViewDTO request, RequestHandlerDelegate<object> next, CancellationToken ct)
    {
        // Only the exact string "inline" is matched; it calls next directly, so the base never
        // logs these requests.
        if (request.DownloadMode == "inline")
        {
            return await next();
        }
        return await base.HandleAsync(request, next, ct);
    }

    /// <summary>
    /// The handler's result is cast to IAttachment; any other result throws an InvalidCastException
    /// after the handler has already run.
    /// </summary>
    protected override UpdateDocumentAccessHistoryChange CreateUpdateDocumentAccessHistoryChange(DownloadAttachmentQueryViewDTO request, object result)
    {
        return new UpdateDocumentAccessHistoryChange()
        {
            DocumentId = request.DocumentId,
            HistoryItem = CreateHistoryItemDataDTO(DocumentAccessEvent.DownloadAttachment, (IAttachment)result),
        };
    }

    public DownloadAttachmentDocumentAccessHistoryPipeline(IUserService userService, DocumentCache documentCache)
        : base(userService, documentCache)
    {
    }
}
