namespace Demands.Application.View.DTO.Search;

/// <summary>A token search: the typed term next to the tokens already chosen.</summary>
public class TokenSearchOptionsViewDTO : ViewDTO
{
	public string Term { get; set; }

	public List<TokenViewDTO> SelectedTokens { get; set; } = new();
}
