namespace Demands.Common;

/// <summary>
/// The caller is not signed in as an employee; answered with 401 Unauthorized and the sign-in cookie removed.
/// </summary>
public class DemandsUnauthorizedException : Exception
{
    public DemandsUnauthorizedException(string message) : base(message)
    {
    }
}
