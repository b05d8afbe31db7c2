namespace Demands.Core.Model.Organization;

/// <summary>
/// A typed link from a principal org structure object to a dependent one.
/// </summary>
public interface IOrgRelation
{
    Guid Id { get; }
    OrgRelationType Type { get; }
    object Principle { get; }
    object Dependent { get; }
}
