using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

/// <summary>
/// The org structure's form of a coordinator relation (person -> org unit), with the rights the
/// unit's head gave the coordinator, stored as the relation's properties.
/// </summary>
public class OrgStructureCoordinatorRelation : Relation
{
    public OrgStructureCoordinatorRelation(Guid id, RelationType type, Person principal, global::OrgStructure.Model.OrgUnit dependent)
        : base(id, type, principal, dependent)
    {
    }

    public bool AllowSignDocument { get; set; }

    public bool AllowWorkWithOutgoingDocument { get; set; }
}
