namespace Demands.Core.Data.DTO.Search;

/// <summary>
/// A section layout of one profile: its tabs and suggestions.
/// </summary>
public class SectionDataDTO : EntityDataDTO
{
    public string Name { get; set; }
    public ProfileDataDTO Profile { get; set; }
    public Guid EmployeeId { get; set; }
    public List<TabDataDTO> Tabs { get; set; } = new();
    public List<Guid> PrimaryCounterTabsIds { get; set; } = new();
    public List<Guid> SecondaryCounterTabsIds { get; set; } = new();
    public List<Guid> SuggestedSearchQueriesIds { get; set; } = new();
    /// <summary>Token definitions by name.</summary>
    public List<string> SuggestedTokenDefinitions { get; set; } = new();
}
