using Demands.Core.Model.Profiles;
using Demands.Request;

namespace Demands.Application.Requests;

/// <summary>
/// Base of the handlers of one request type: the untyped entry casts the request and runs the
/// typed one.
/// </summary>
public abstract class RequestHandler<TRequest> : IRequestHandler
	where TRequest : IRequestDTO
{
	/// <summary>By default every profile may run the request.</summary>
	public virtual bool CanExecute(Profile profile) => true;

	public abstract Task<object> ExecuteAsync(TRequest request, CancellationToken ct);

	Task IRequestHandler.ExecuteAsync(object request, CancellationToken ct) => ExecuteAsync((TRequest)request, ct);
}
