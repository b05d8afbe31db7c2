using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Search;

/// <summary>
/// A section of the user's document lists: its tabs, the tabs whose counters are shown, and the
/// queries and token definitions suggested in its filter.
/// </summary>
public class Section
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Profile Profile { get; set; }
    public Employee Employee { get; set; }
    public List<Tab> Tabs { get; set; } = [];
    public List<Tab> PrimaryCounterTabs { get; set; } = [];
    public List<Tab> SecondaryCounterTabs { get; set; } = [];
    public List<SearchQuery> SuggestedSearchQueries { get; set; } = [];
    public List<TokenDefinition> SuggestedTokenDefinitions { get; set; } = [];
}
