/*
 * Logs each download of a document's detached digital signatures as a Download access event on
 * that document.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model;
using Demands.Services;

namespace Demands.Application.View.Pipelines;

public class DownloadDetachedDigitalSignaturesDocumentAccessHistoryPipeline : DocumentAccessHistoryPipeline<DownloadDetachedDigitalSignaturesDocumentQueryViewDTO>
{
    /// <summary>
    /// The result is ignored and no attachment is passed; UpdateTimeOnly stays false, so the base
    /// adds a new history item.
    /// </summary>
    protected override UpdateDocumentAccessHistoryChange CreateUpdateDocumentAccessHistoryChange(DownloadDetachedDigitalSignaturesDocumentQueryViewDTO request, object result)
    {
        return new UpdateDocumentAccessHistoryChange()
        {
            DocumentId = request.DocumentId,
            HistoryItem = CreateHistoryItemDataDTO(DocumentAccessEvent.Download),
        };
    }

    public DownloadDetachedDigitalSignaturesDocumentAccessHistoryPipeline(IUserService userService, DocumentCache documentCache)
        : base(userService, documentCache)
    {
    }
}
