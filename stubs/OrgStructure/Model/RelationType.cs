// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// A kind of relation between two objects of the organisation.
/// </summary>
public class RelationType
{
    /// <summary>Person -> procuration: the person may see and use the procuration.</summary>
    public static readonly Guid AccessReceiverProcurationId = new("3f6c1a52-8d0e-4b7a-9c41-5e2d7b8a9f10");

    public RelationType(Guid id, string name, string description = null)
    {
        Id = id;
        Name = name;
        Description = description;
    }

    public Guid Id { get; }

    public string Name { get; }

    public string Description { get; }

    public override string ToString() => Name;
}
