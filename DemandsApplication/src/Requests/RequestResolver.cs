/*
 * Looks up request DTO types and handler types by request name. Both tables are built once in the
 * constructor from the injected request instances and descriptors.
 */
using Demands.Request;

namespace Demands.Application.Requests;

public class RequestResolver : IRequestResolver
{
	private readonly IReadOnlyDictionary<string, Type> _requestTypeByName;
	private readonly IReadOnlyDictionary<string, IReadOnlyCollection<Type>> _handlersTypesByRequestName;

	public RequestResolver(IEnumerable<IRequestDTO> requests, IEnumerable<RequestDescriptor> requestDescriptors)
	{
		// ToDictionary throws if two request DTOs report the same RequestName.
		_requestTypeByName = requests.ToDictionary(x => x.RequestName, x => x.GetType());
		_handlersTypesByRequestName = requestDescriptors
			.GroupBy(x => x.RequestName, x => x.HandlerType)
			.ToDictionary(x => x.Key, IReadOnlyCollection<Type> (x) => x.ToList());
	}

	public Type? GetRequestTypeByName(string requestName) => _requestTypeByName.GetValueOrDefault(requestName);

	/// <summary>
	/// An unknown request name returns null without throwing.
	/// </summary>
	public Type? GetHandlerType(string requestName)
		=> _handlersTypesByRequestName.GetValueOrDefault(requestName)?.SingleWhenOnly();
}
