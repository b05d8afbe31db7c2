// Stands in for OrgStructure (OrgStructure.Model), the client library of the org-structure service, which no package registry serves.
namespace OrgStructure.Model;

/// <summary>
/// How one staff position is subordinate to another.
/// </summary>
public enum SubordinationType
{
    /// <summary>Line and functional subordination together.</summary>
    Direct,

    /// <summary>Through the unit hierarchy: a unit's chief leads its staff and the chiefs of its child units.</summary>
    Line,

    /// <summary>Through explicit supervision of a position or unit given in the organisation.</summary>
    Functional,

    /// <summary>Of units: their place in the hierarchy plus their explicit supervisors.</summary>
    Organizational
}
