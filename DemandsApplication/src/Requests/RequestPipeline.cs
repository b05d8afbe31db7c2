/*
 * This is a base for typed pipeline steps. The non-generic HandleAsync casts the object request to
 * TRequest and forwards it, throwing InvalidCastException on a mismatched request.
 */
using Demands.Request;

namespace Demands.Application.Requests;

public abstract class RequestPipeline<TRequest> : IRequestPipeline<TRequest>, IRequestPipeline
	where TRequest : IRequestDTO
{
	public abstract Task<object> HandleAsync(TRequest request, RequestHandlerDelegate<object> next, CancellationToken ct);

	Task<object> IRequestPipeline.HandleAsync(object request, RequestHandlerDelegate<object> next, CancellationToken ct) => HandleAsync((TRequest)request, next, ct);
}
