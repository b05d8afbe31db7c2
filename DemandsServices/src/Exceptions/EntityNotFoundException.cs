namespace Demands.Services.Exceptions;

/// <summary>
/// An entity referred to is gone; answered with 410 Gone and the message.
/// </summary>
public class EntityNotFoundException : Exception
{
    public EntityNotFoundException() : base("Объект не найден или был удалён")
    {
    }

    public EntityNotFoundException(string message) : base(message)
    {
    }
}
