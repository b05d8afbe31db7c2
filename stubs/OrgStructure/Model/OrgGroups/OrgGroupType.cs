// Stands in for OrgStructure (OrgStructure.Model.OrgGroups), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model.OrgGroups;

/// <summary>
/// How a group's members are chosen.
/// </summary>
public enum OrgGroupType
{
    Manual,
    Auto,
    Relations,
    Singleton,

    /// <summary>A user group shown as a section.</summary>
    Секция,

    /// <summary>A user group not shown as a section.</summary>
    НеСекция
}
