using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

/// <summary>
/// The org structure's form of a time keeper relation: the person keeps the time sheet of the org
/// unit.
/// </summary>
public class OrgStructureTimeKeeperRelation : Relation
{
    public OrgStructureTimeKeeperRelation(Guid id, RelationType type, Person principal, global::OrgStructure.Model.OrgUnit dependent)
        : base(id, type, principal, dependent)
    {
    }
}
