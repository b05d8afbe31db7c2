namespace Demands.Services.Public.Exceptions;

/// <summary>
/// The impersonation id matches no employee; answered with 418.
/// </summary>
public class TeapotException : Exception
{
    public TeapotException() : base("Указан неверный или не привязанный к сотруднику идентификатор")
    {
    }
}
