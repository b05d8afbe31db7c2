namespace Demands.Services.Exceptions;

/// <summary>
/// The organization structure does not allow the operation; answered with 424 Failed Dependency.
/// </summary>
public class InvalidOrgStructureException : Exception
{
    public InvalidOrgStructureException(string message) : base(message)
    {
    }
}
