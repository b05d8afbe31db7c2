using Demands.Core.Model.Search;

namespace Demands.Core.Data.DTO.Search;

/// <summary>
/// A tab of a section: a saved search with its sorting and counter.
/// </summary>
public class TabDataDTO : SearchQueryDataDTO
{
    /// <summary>The sort token definition by name; null sorts by default.</summary>
    public string SortTokenDefinition { get; set; }
    public SortDirection? SortDirection { get; set; }
    public TokenSortField SortField { get; set; }
    public TabContent Content { get; set; }
    public TabCounterStrategy CounterStrategy { get; set; }
    public HashSet<Guid> AttentionItemIds { get; set; } = new();
}
