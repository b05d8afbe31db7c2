// Stands in for OrgStructure (OrgStructure.Search), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Search;

/// <summary>
/// Kind of an object in the organisation's search view, kept in the document's "OrgStructureItem"
/// token (as its number, so ranges of kinds can be queried).
/// </summary>
public enum OrgStructureItem
{
    Appointment = 0,
    OrgUnit = 1,
    Person = 2,
    OrgGroup = 3
}
