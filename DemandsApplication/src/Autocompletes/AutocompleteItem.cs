namespace Demands.Application.Autocompletes;

/// <summary>
/// One found value with its display texts. An unavailable item is still shown, with Comment
/// telling why it cannot be picked.
/// </summary>
public class AutocompleteItem<T>
{
	public AutocompleteItem()
	{
		IsAvailable = true;
	}

	/// <summary>An item of the value, titled by the value's text (a document type's name).</summary>
	public AutocompleteItem(T value) : this()
	{
		Value = value;
		Title = value?.ToString();
	}

	public T Value { get; set; }

	public string Title { get; set; }

	public string Subtitle { get; set; }

	public bool IsAvailable { get; set; }

	/// <summary>Why the item is unavailable; null for an available item.</summary>
	public string Comment { get; set; }

	/// <summary>Higher is a better match.</summary>
	public int RelevanceScore { get; set; }

	/// <summary>Marks the item unavailable; the first reason given is kept.</summary>
	public void SetUnavailable(string reason)
	{
		if (!IsAvailable)
			return;
		IsAvailable = false;
		Comment = reason;
	}
}
