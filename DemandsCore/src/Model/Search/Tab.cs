namespace Demands.Core.Model.Search;

/// <summary>
/// A tab of a section: a fixed search with its sort order. The attention items are the documents
/// in the tab that need the user's attention; their number is the tab counter.
/// </summary>
public class Tab : SearchQuery
{
    public HashSet<Guid> AttentionItemIds { get; set; } = [];
    public TokenDefinition SortTokenDefinition { get; set; }
    public SortDirection SortDirection { get; set; }
    public TokenSortField SortField { get; set; }
    public TabContent Content { get; set; }
    public TabCounterStrategy CounterStrategy { get; set; }
}
