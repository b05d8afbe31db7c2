namespace Demands.Services.Public.Exceptions;

/// <summary>
/// The licence does not allow the operation; answered with 402 Payment Required.
/// </summary>
public class LicenseExpiredException : Exception
{
    public LicenseExpiredException(string message) : base(message)
    {
    }
}
