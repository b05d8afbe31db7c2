using Demands.Core.Model.Profiles;

namespace Demands.Application.Requests;

/// <summary>
/// A handler of one request type, invoked untyped by the request services. ExecuteAsync returns a
/// Task&lt;object&gt; at run time (the callers cast it so).
/// </summary>
public interface IRequestHandler
{
	/// <summary>Whether the profile may run the request at all.</summary>
	bool CanExecute(Profile profile);

	Task ExecuteAsync(object request, CancellationToken ct);
}
