/*
 * Base for pipelines that log access to a document after a request is handled. It first runs the
 * rest of the pipeline, then skips logging for impersonated Web sessions and for documents whose
 * cached state is open or finished or canceled. Otherwise a subclass builds the change, which is
 * added to ChangeStorage and also applied to DocumentCache. Subclasses decide the event type and
 * whether only the time of an existing entry is updated.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Request;
using Demands.Services;

namespace Demands.Application.View.Pipelines;

public abstract class DocumentAccessHistoryPipeline<TRequest> : RequestPipeline<TRequest>
    where TRequest : IDocumentRequestDTO
{
	protected readonly IUserService UserService;
	private readonly DocumentCache _documentCache;

    /// <summary>
    /// Receives the handler's result, so subclasses can read data from what was returned.
    /// </summary>
    protected abstract UpdateDocumentAccessHistoryChange CreateUpdateDocumentAccessHistoryChange(TRequest request, object result);

    public override async Task<object> HandleAsync(TRequest request, RequestHandlerDelegate<object> next, CancellationToken ct)
    {
        // The handler runs first; if it throws, the exception propagates and nothing is logged.
        var result = await next();

        if (UserService.IsImpersonated)
        {
            // Impersonated requests from other client applications are still logged.
            if (UserService.ClientApplication == WellKnownApplication.Web)
            {
                return result;
            }
        }

        // Open documents and documents in the Finished or Canceled state are checked against the
        // cache and never logged.
        if (await _documentCache.Check(request.DocumentId, o => o.Document.SecurityClassification == SecurityClassification.Open || o.Document.State.In(DocumentState.Finished, DocumentState.Canceled)))
        {
            return result;
        }

        var change = this.CreateUpdateDocumentAccessHistoryChange(request, result);
        ChangeStorage.Add(change);

        // UpdateTimeOnly selects which cache method takes the new item; the same item is queued in
        // ChangeStorage either way.
        if (change.UpdateTimeOnly)
        {
	        await _documentCache.OnAddOrUpdateTimeAccessHistoryItem(change.DocumentId, change.HistoryItem);
        }
        else
        {
	        await _documentCache.OnAddAccessHistoryItem(change.DocumentId, change.HistoryItem);
        }

        return result;
    }

    /// <summary>
    /// Stamps the current time and the current user's profile; with no attachment both attachment
    /// fields are null.
    /// </summary>
    protected DocumentAccessHistoryItemDataDTO CreateHistoryItemDataDTO(DocumentAccessEvent @event, IAttachment? attachment = null)
    {
        return new DocumentAccessHistoryItemDataDTO
        {
            Event = @event,
            Time = SystemTime.Now,
            Profile = UserService.User.Profile.ToDataDTO(),
            AttachmentId = attachment?.Id,
            AttachmentName = attachment?.FileName,
        };
    }

    public DocumentAccessHistoryPipeline(IUserService userService, DocumentCache documentCache)
    {
		UserService = userService;
        _documentCache = documentCache;
    }
}
