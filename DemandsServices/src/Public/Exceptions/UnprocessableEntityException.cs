namespace Demands.Services.Public.Exceptions;

/// <summary>
/// The request is well formed but cannot be processed; answered with 422 Unprocessable Entity.
/// </summary>
public class UnprocessableEntityException : Exception
{
    public UnprocessableEntityException(string message) : base(message)
    {
    }
}
