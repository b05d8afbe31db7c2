namespace Demands.Services.Exceptions;

/// <summary>
/// The user may not do this; answered with 403 Forbidden and the message.
/// </summary>
public class LackPermissionException : Exception
{
    public LackPermissionException() : base("Недостаточно прав для выполнения операции")
    {
    }

    public LackPermissionException(string message) : base(message)
    {
    }
}
