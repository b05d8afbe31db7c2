namespace Demands.Services.Exceptions;

/// <summary>
/// The request or its data break a rule; answered with 400 Bad Request and the message.
/// </summary>
public class ValidationException : Exception
{
    public ValidationException() : base("Некорректные данные запроса")
    {
    }

    public ValidationException(string message) : base(message)
    {
    }
}
