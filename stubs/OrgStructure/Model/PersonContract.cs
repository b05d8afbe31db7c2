// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// An employment contract of a person, known to other systems by its external id.
/// </summary>
public class PersonContract
{
    public Guid Id { get; init; }

    public string ExternalId { get; init; }
}
