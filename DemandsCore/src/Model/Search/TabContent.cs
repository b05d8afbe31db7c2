namespace Demands.Core.Model.Search;

/// <summary>What a tab lists.</summary>
public enum TabContent
{
    /// <summary>The documents found by the tab's tokens.</summary>
    Documents,

    /// <summary>The documents that need the user's attention; they are counted.</summary>
    Attention,
}
