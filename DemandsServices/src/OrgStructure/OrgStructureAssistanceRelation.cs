using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

/// <summary>
/// The org structure's form of an assistance relation (person -> assisted appointment), with the
/// assistant's access to classified documents stored as the relation's property.
/// </summary>
public class OrgStructureAssistanceRelation : Relation
{
    public OrgStructureAssistanceRelation(Guid id, RelationType type, Person principal, global::OrgStructure.Model.Appointment dependent)
        : base(id, type, principal, dependent)
    {
    }

    public bool CanAccessSecurityClassificationDocuments { get; set; }
}
