using Demands.Request;

namespace Demands.Application.Requests;

/// <summary>
/// Lists the pipeline types that wrap a request, in registration order; the callers nest them so
/// that the last one runs first.
/// </summary>
public class RequestPipelineResolver
{
	private readonly IReadOnlyList<RequestPipelineDescriptor> _descriptors;

	public RequestPipelineResolver(IEnumerable<RequestPipelineDescriptor> descriptors)
	{
		_descriptors = descriptors.ToList();
	}

	/// <summary>The pipelines whose request type the request is (or derives from).</summary>
	public IReadOnlyList<Type> Get(IRequestDTO request)
	{
		ArgumentNullException.ThrowIfNull(request);
		return _descriptors
			.Where(x => x.RequestType.IsInstanceOfType(request))
			.Select(x => x.PipelineType)
			.ToList();
	}
}
