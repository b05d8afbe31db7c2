// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

public class OrgUnitCollection : EntityCollection<OrgUnit>
{
    internal OrgUnitCollection(Organization organization) : base(organization)
    {
    }

    /// <summary>Units (deleted ones aside) of any of the given levels.</summary>
    public IReadOnlyList<OrgUnit> OrgUnitsByLevel(params OrgUnitLevel[] levels) =>
        this.Where(x => !x.IsDeleted && levels.Contains(x.Level)).ToList();
}
