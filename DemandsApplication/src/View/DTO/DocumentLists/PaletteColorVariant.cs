namespace Demands.Application.View.DTO.DocumentLists;

/// <summary>
/// Colour roles of badges and icons in the web client. The first six share their names with the
/// mobile palette (Demands.Mobile.DTO.PaletteColorVariant), which badges are converted to by name.
/// </summary>
public enum PaletteColorVariant
{
	Primary,
	Secondary,
	Neutral,
	Success,
	Warning,
	Danger,
	Error,
	Minor,
	Important
}
