namespace Demands.Services.Exceptions;

/// <summary>
/// Access is refused; answered with 403 Forbidden and the message (logged as a warning).
/// </summary>
public class ForbiddenException : Exception
{
    public ForbiddenException(string message) : base(message)
    {
    }
}
