namespace Demands.Services.OrgStructure.Exceptions;

/// <summary>
/// The loaded organisation holds nothing to build the Demands view of (no org units or no people).
/// </summary>
public class EmptyOrgStructureException : Exception
{
    public EmptyOrgStructureException(string message) : base(message)
    {
    }
}
