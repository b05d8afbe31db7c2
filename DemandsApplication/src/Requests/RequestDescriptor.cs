namespace Demands.Application.Requests;

/// <summary>A request type, the name it is sent under, and the type of its handler.</summary>
public class RequestDescriptor
{
	public RequestDescriptor(Type requestType, Type handlerType)
	{
		RequestType = requestType;
		HandlerType = handlerType;
	}

	public Type RequestType { get; }

	/// <summary>The name clients send: the request type's name.</summary>
	public string RequestName => RequestType.Name;

	public Type HandlerType { get; }
}
