// Stands in for OrgStructure (OrgStructure.Model.OrgGroups), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model.OrgGroups;

/// <summary>
/// What a group component selects.
/// </summary>
public enum OrgGroupComponentType
{
    OrgUnit,
    Employee,
    Appointment,
    Post,
    Document
}
