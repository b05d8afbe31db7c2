namespace Demands.Core.Model.Organization.OrgGroups;

/// <summary>
/// How an org group is made and used. The names are passed by name to the org structure, so they
/// must match its group types.
/// </summary>
public enum OrgGroupType
{
    /// <summary>Composed by hand from the components a user picked.</summary>
    Manual,

    /// <summary>System group whose composition is filled automatically.</summary>
    Auto,

    /// <summary>Group defined by org relations rather than by components.</summary>
    Relations,

    /// <summary>System group that exists once and is edited in place.</summary>
    Singleton,

    /// <summary>A user group shown as a section (main group).</summary>
    Секция,

    /// <summary>A user group not shown as a section.</summary>
    НеСекция
}
