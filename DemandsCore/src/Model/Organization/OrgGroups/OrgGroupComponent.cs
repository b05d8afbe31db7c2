namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// A part of an org group: the objects of one kind matched by all of its tokens.
/// </summary>
public class OrgGroupComponent
{
    public OrgGroupComponentType Type { get; set; }

    public List<OrgToken> Tokens { get; set; } = new();

    public override string ToString() => $"{Type}: {string.Join(", ", Tokens)}";
}
