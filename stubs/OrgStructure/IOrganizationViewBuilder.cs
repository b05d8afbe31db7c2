// Stands in for OrgStructure, the client library of the org-structure service, which no package registry serves.
using OrgStructure.Model;

namespace OrgStructure;

/// <summary>
/// Makes a view of each loaded organisation; the result is kept in
/// <see cref="Organization.Views"/> under <see cref="Key"/>.
/// </summary>
public interface IOrganizationViewBuilder
{
    string Key { get; }

    Task<object> Build(Organization organization);
}
