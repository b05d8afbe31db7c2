// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// An object of the organisation that has an id: a unit, staff position, person, appointment,
/// procuration or org group. Relations link two of them.
/// </summary>
public interface IOrgEntity
{
    Guid Id { get; }
}
