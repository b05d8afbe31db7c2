namespace Demands.Core.Model.Search;

/// <summary>How a tab counter is kept.</summary>
public enum TabCounterStrategy
{
    /// <summary>The tab has no counter.</summary>
    None,

    /// <summary>The counter is kept up to date as documents change.</summary>
    Real,
}
