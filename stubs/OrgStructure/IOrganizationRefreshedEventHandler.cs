// Stands in for OrgStructure, the client library of the org-structure service, which no package registry serves.
namespace OrgStructure;

/// <summary>
/// Told after every load of the organisation (the first one included), once the new organisation
/// and its views are current.
/// </summary>
public interface IOrganizationRefreshedEventHandler
{
    Task RunAfterLoad(CancellationToken ct);
}
