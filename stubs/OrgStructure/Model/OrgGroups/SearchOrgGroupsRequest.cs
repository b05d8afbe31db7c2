// Stands in for OrgStructure (OrgStructure.Model.OrgGroups), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model.OrgGroups;

public class SearchOrgGroupsRequest
{
    /// <summary>Text to find in the name or description; empty finds every group.</summary>
    public string Term { get; set; }

    public int Skip { get; set; }

    public int Count { get; set; }
}
