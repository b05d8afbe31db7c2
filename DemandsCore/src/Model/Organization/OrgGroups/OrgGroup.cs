namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// A named group of org structure objects (employees, appointments, org units) made of components;
/// used for access, sections and autocompletion.
/// </summary>
public class OrgGroup : IEquatable<OrgGroup>
{
    public Guid Id { get; set; } = Guid.NewGuid();

    /// <summary>Name of the group.</summary>
    public string Name { get; set; }

    /// <summary>Same as <see cref="Name"/>; the web client edits it under this name.</summary>
    public string Title
    {
        get => Name;
        set => Name = value;
    }

    public string ShortName { get; set; }

    public string Description { get; set; }

    public OrgGroupType Type { get; set; }

    /// <summary>A section (the main kind of group).</summary>
    public bool IsMain => Type == OrgGroupType.Секция;

    public bool IsDeleted { get; set; }

    public List<OrgGroupComponent> Components { get; set; } = new();

    /// <summary>Kinds of components a user may add to the group.</summary>
    public List<OrgGroupComponentType> AvailableComponentTypes { get; set; } = new();

    public bool Equals(OrgGroup other) => other is not null && Id == other.Id;
    public override bool Equals(object obj) => Equals(obj as OrgGroup);
    public override int GetHashCode() => Id.GetHashCode();

    public override string ToString() => Name;
}
