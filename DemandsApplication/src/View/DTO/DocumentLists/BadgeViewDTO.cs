namespace Demands.Application.View.DTO.DocumentLists;

/// <summary>A short coloured label shown beside a document, task or user.</summary>
public class BadgeViewDTO : ViewDTO
{
	public BadgeViewDTO()
	{
	}

	public BadgeViewDTO(string text, PaletteColorVariant colorVariant = PaletteColorVariant.Neutral)
	{
		Text = text;
		ColorVariant = colorVariant;
	}

	public string Text { get; set; }

	public PaletteColorVariant ColorVariant { get; set; }
}
