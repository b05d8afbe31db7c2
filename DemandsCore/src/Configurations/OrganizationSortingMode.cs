namespace Demands.Core.Configurations;

/// <summary>
/// How organizations are ordered among units of the same level.
/// </summary>
public enum OrganizationSortingMode
{
    Default,
    /// <summary>Organizations with more child units first.</summary>
    ByChildrenCount,
    Priority
}
