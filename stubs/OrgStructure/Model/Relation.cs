// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A typed link from a principal object to a dependent one (for example a person coordinating a
/// unit). Relation types registered with <c>RegisterRelation&lt;T&gt;</c> are loaded as that subclass,
/// with its extra properties filled from the relation's properties.
/// </summary>
public class Relation
{
    public Relation(Guid id, RelationType type, IOrgEntity principal, IOrgEntity dependent)
    {
        Id = id;
        Type = type ?? throw new ArgumentNullException(nameof(type));
        Principal = principal ?? throw new ArgumentNullException(nameof(principal));
        Dependent = dependent ?? throw new ArgumentNullException(nameof(dependent));
    }

    public Guid Id { get; }

    public RelationType Type { get; }

    public IOrgEntity Principal { get; }

    public IOrgEntity Dependent { get; }

    public override string ToString() => $"{Type}: {Principal} -> {Dependent}";
}
