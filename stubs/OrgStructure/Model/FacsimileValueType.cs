// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// Variant of a person's facsimile (image of the handwritten signature).
/// </summary>
public enum FacsimileValueType
{
    Default
}
