// Stands in for OrgStructure (OrgStructure.Model.OrgGroups), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model.OrgGroups;

/// <summary>
/// A named group of people, units and appointments, made of components.
/// </summary>
public class OrgGroup : IOrgEntity
{
    public OrgGroup(Organization organization)
    {
        Organization = organization;
    }

    public Guid Id { get; init; }

    public Organization Organization { get; }

    public string Name { get; init; }

    public string Description { get; init; }

    public List<OrgGroupComponent> Components { get; init; } = new();

    public bool IsDeleted { get; init; }

    public OrgGroupType Type { get; init; }

    public OrgGroupComponentType[] AvailableComponentTypes { get; init; } = [];

    public override string ToString() => Name;
}
