/*
 * Logs each document download as a Download access event with no attachment data.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model;
using Demands.Services;

namespace Demands.Application.View.Pipelines;

public class DownloadDocumentAccessHistoryPipeline : DocumentAccessHistoryPipeline<DownloadDocumentQueryViewDTO>
{
    /// <summary>
    /// UpdateTimeOnly is left false, so every logged download goes to OnAddAccessHistoryItem as a
    /// new item.
    /// </summary>
    protected override UpdateDocumentAccessHistoryChange CreateUpdateDocumentAccessHistoryChange(DownloadDocumentQueryViewDTO request, object result)
    {
        return new UpdateDocumentAccessHistoryChange()
        {
            DocumentId = request.DocumentId,
            HistoryItem = CreateHistoryItemDataDTO(DocumentAccessEvent.Download),
        };
    }

    public DownloadDocumentAccessHistoryPipeline(IUserService userService, DocumentCache documentCache)
        : base(userService, documentCache)
    {
    }
}
