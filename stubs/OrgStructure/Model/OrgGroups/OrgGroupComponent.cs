// Stands in for OrgStructure (OrgStructure.Model.OrgGroups), the client library of the org-structure service, which no package registry serves.
using Cyriren.SearchEngine;

namespace OrgStructure.Model.OrgGroups;

/// <summary>
/// One part of a group: the objects of the organisation's search view that match the query.
/// </summary>
public class OrgGroupComponent
{
    public OrgGroupComponentType Type { get; set; }

    public Query Query { get; set; }
}
