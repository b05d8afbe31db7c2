namespace Demands.Application.Autocompletes;

/// <summary>
/// The found items (AutocompleteItem&lt;object&gt; with the converted values, or
/// AutocompleteGroup&lt;object&gt; for grouped queries) and whether more would have matched.
/// </summary>
public class AutocompleteQueryResult
{
	public List<object> Items { get; set; } = new();

	public bool HasMoreItems { get; set; }
}
