namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

/// <summary>
/// A value picked in a document type configuration field (an appointment, staff position,
/// employee or org unit): the configuration stores only Data.Id.
/// </summary>
public abstract class AutocompleteItem : ViewDTO
{
	protected AutocompleteItem()
	{
	}

	protected AutocompleteItem(Guid id, string title, string subtitle)
	{
		Data = new AutocompleteItemData { Id = id, Title = title, Subtitle = subtitle };
	}

	public AutocompleteItemData Data { get; set; }
}

/// <summary>The id of a picked value and how it is shown.</summary>
public class AutocompleteItemData
{
	public Guid Id { get; set; }

	public string Title { get; set; }

	public string Subtitle { get; set; }
}
