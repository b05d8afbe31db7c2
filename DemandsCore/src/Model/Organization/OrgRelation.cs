namespace Demands.Core.Model.Organization;

/// <summary>
/// A typed link from <see cref="Principle"/> to <see cref="Dependent"/>, e.g. employee -> org unit.
/// </summary>
public class OrgRelation<TPrinciple, TDependent> : IOrgRelation
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public OrgRelationType Type { get; set; }
    public TPrinciple Principle { get; set; }
    public TDependent Dependent { get; set; }

    object IOrgRelation.Principle => Principle;
    object IOrgRelation.Dependent => Dependent;

    public override string ToString() => $"{Type}: {Principle} -> {Dependent}";
}
