namespace Demands.Application.Requests;

/// <summary>A pipeline type and the request type (with the types derived from it) it wraps.</summary>
public class RequestPipelineDescriptor
{
	public RequestPipelineDescriptor(Type pipelineType, Type requestType)
	{
		PipelineType = pipelineType;
		RequestType = requestType;
	}

	public Type PipelineType { get; }

	public Type RequestType { get; }
}
