namespace Demands.Application.Autocompletes;

/// <summary>A titled group of found items.</summary>
public class AutocompleteGroup<T>
{
	public string Title { get; set; }

	public List<AutocompleteItem<T>> Items { get; set; } = new();
}
