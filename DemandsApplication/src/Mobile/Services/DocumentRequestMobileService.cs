/*
 * Runs a document request through its handler and the request pipelines that apply to it, and
 * collects draft requests for a document from the handlers that apply to it. Handlers and
 * pipelines are types resolved from the request or document and then built by the service
 * provider. ExecuteAsync nests each pipeline around the handler call before running the chain.
 * GetDrafts and GetQueryDrafts differ only in which handler interface they keep, and only
 * GetDrafts drops base-type drafts before the overridable FilterDrafts hook runs.
 */
using Demands.Application.Mobile.QueryHandlers;
using Demands.Application.Requests;
using Demands.Core.Model.Documents;
using Demands.Request;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.Mobile.Services;

public class DocumentRequestMobileService
{
    private readonly IDocumentRequestResolver _requestResolver;
    private readonly IServiceProvider _serviceProvider;
    private readonly RequestPipelineResolver _pipelineResolver;

    public DocumentRequestMobileService(IDocumentRequestResolver requestResolver, IServiceProvider serviceProvider, RequestPipelineResolver pipelineResolver)
    {
        _requestResolver = requestResolver;
        _serviceProvider = serviceProvider;
        _pipelineResolver = pipelineResolver;
    }

    public async virtual Task<object?> ExecuteAsync(IDocumentRequestDTO request, CancellationToken ct)
    {
        var handlerType = _requestResolver.GetHandlerType(request);

        var handler = (IRequestHandler)_serviceProvider.GetRequiredService(handlerType)!;

        var pipelinesTypes = _pipelineResolver.Get(request);

        // Aggregate wraps each pipeline around the delegate built so far, so the last pipeline in
        // the list runs first; for pipelines [A, B] the call order is B, then A, then the handler.
        var result = pipelinesTypes.Select(x => (IRequestPipeline)_serviceProvider.GetRequiredService(x)!)
        .Aggregate(new RequestHandlerDelegate<object?>(() =>
            {
                return (Task<object?>)handler.ExecuteAsync(request, ct);
            }),
            (next, pipeline) =>
            {
                return new RequestHandlerDelegate<object?>(() =>
                {
                    return (Task<object?>)pipeline.HandleAsync(request, next, ct);
                });
            });

        // Nothing runs until the outermost delegate is invoked here.
        return await result();
    }

    public List<IDocumentRequestDTO> GetQueryDrafts(Document document) 
    {
        var result = _requestResolver.GetHandlerTypes(document)
            .Select(x => (IDocumentRequestHandler)_serviceProvider.GetService(x))
            .Where(x => x is IDocumentQueryMobileHandler)
            .SelectMany(x => x.GetDrafts(document))
            .ToList();

        FilterDrafts(result);

        return result;
    }

    public List<IDocumentRequestDTO> GetDrafts(Document document) 
    {
        var result = _requestResolver.GetHandlerTypes(document)
            .Select(x => (IDocumentRequestHandler)_serviceProvider.GetService(x))
            .Where(x => x is IDocumentRequestMobileHandler)
            .SelectMany(x => x.GetDrafts(document))
            .ToList();

        // Derived filtering runs before FilterDrafts, so overrides only see the most specific
        // drafts.
        result = FilterDerivedRequests(result);

        FilterDrafts(result);

        return result;
    }

    /// <summary>
    /// Hook for subclasses to change the draft list in place; the base version keeps every draft.
    /// </summary>
    protected virtual void FilterDrafts(List<IDocumentRequestDTO> drafts)
    {
    }

    private List<IDocumentRequestDTO> FilterDerivedRequests(List<IDocumentRequestDTO> drafts) 
    {
        return drafts
            .Where(draft => !drafts.Any(x => x.GetType().IsSubclassOf(draft.GetType())))
            .ToList();
    }
}
