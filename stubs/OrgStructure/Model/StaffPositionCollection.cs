// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public class StaffPositionCollection : EntityCollection<StaffPosition>
{
    internal StaffPositionCollection(Organization organization) : base(organization)
    {
    }

    /// <summary>The position with the id, or null.</summary>
    public StaffPosition FindStaffPosition(Guid id) => GetOrDefault(id);
}
