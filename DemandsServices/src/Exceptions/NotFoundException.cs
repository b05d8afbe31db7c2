namespace Demands.Services.Exceptions;

/// <summary>
/// What was asked for does not exist; answered with 404 Not Found and the message.
/// </summary>
public class NotFoundException : Exception
{
    public NotFoundException() : base("Объект не найден")
    {
    }

    public NotFoundException(string message) : base(message)
    {
    }
}
