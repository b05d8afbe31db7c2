namespace Demands.Core.Model;

/// <summary>
/// The client application a request comes from.
/// </summary>
public enum WellKnownApplication
{
    /// <summary>No specific client: the main web front end.</summary>
    Main,
    Web,
    WebApp,
    Mobile,
    Tablet,
    Api,
    PublicPortal,
    OrgStructureAPI,
    OrgStructureExplorer,
}
