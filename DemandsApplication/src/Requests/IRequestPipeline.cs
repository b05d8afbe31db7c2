using Demands.Request;

namespace Demands.Application.Requests;

/// <summary>
/// A step wrapped around the handler of a request: it may act before and after calling next, or
/// not call it at all.
/// </summary>
public interface IRequestPipeline
{
	Task<object> HandleAsync(object request, RequestHandlerDelegate<object> next, CancellationToken ct);
}

/// <summary>A pipeline for the requests of one type (and the types derived from it).</summary>
public interface IRequestPipeline<in TRequest> where TRequest : IRequestDTO
{
}
