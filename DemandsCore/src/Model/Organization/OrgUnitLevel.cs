namespace Demands.Core.Model.Organization;

/// <summary>
/// Place of an org unit in the hierarchy, from the whole holding down to small groups.
/// </summary>
public enum OrgUnitLevel
{
    /// <summary>Not classified; an "organisation" of this level is treated as absent.</summary>
    None = 0,

    /// <summary>Matches any level in filters.</summary>
    Any,

    /// <summary>Top management of the holding.</summary>
    Top,

    /// <summary>Middle management.</summary>
    Middle,

    /// <summary>An enterprise (legal entity).</summary>
    Enterprise,

    /// <summary>Administration of an enterprise.</summary>
    Administration,

    /// <summary>Subsidiary.</summary>
    Sub,

    /// <summary>A block of departments.</summary>
    Block,

    /// <summary>Management (directorate) level.</summary>
    Management,

    /// <summary>Higher-level unit above departments.</summary>
    HighLevel,

    /// <summary>Department.</summary>
    Department,

    /// <summary>Group of departments.</summary>
    DepartmentGroup,

    /// <summary>Groups inside a division.</summary>
    DivisionGroups,

    /// <summary>Group (sector) level.</summary>
    GroupLevel
}
