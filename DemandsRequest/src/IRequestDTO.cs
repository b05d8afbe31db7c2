namespace Demands.Request;

/// <summary>
/// A request (query or command) sent by a client. RequestName is the key the server resolves the
/// request type and its handler by; ProfileId is the profile the request is made on behalf of.
/// </summary>
public interface IRequestDTO
{
    string RequestName { get; }

    Guid ProfileId { get; }
}
