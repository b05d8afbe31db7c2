namespace Demands.Application.Requests;

/// <summary>Finds request types and their handler types by the request name.</summary>
public interface IRequestResolver
{
	Type? GetRequestTypeByName(string requestName);

	Type? GetHandlerType(string requestName);
}
