/*
 * Logs the opening of a document's details as an Open access event that only updates the time of
 * the history entry.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model;
using Demands.Services;

namespace Demands.Application.View.Pipelines;

public class GetDetailsDocumentAccessHistoryPipeline : DocumentAccessHistoryPipeline<GetDetailsDocumentQueryViewDTO>
{
    /// <summary>
    /// UpdateTimeOnly set to true makes the base send the item to
    /// OnAddOrUpdateTimeAccessHistoryItem instead of OnAddAccessHistoryItem.
    /// </summary>
    protected override UpdateDocumentAccessHistoryChange CreateUpdateDocumentAccessHistoryChange(GetDetailsDocumentQueryViewDTO request, object result)
    {
        return new UpdateDocumentAccessHistoryChange()
        {
            DocumentId = request.DocumentId,
            UpdateTimeOnly = true,
            HistoryItem = CreateHistoryItemDataDTO(DocumentAccessEvent.Open),
        };
    }

    public GetDetailsDocumentAccessHistoryPipeline(IUserService userService, DocumentCache documentCache)
        : base(userService, documentCache)
    {
    }
}
