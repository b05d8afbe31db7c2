/*
 * Has the same fields as the search queries, but as a plain ViewDTO without ProfileId or
 * RequestName.
 */
namespace Demands.Application.View.DTO.Search;

public class ListSearchOptionsViewDTO : ViewDTO
{
	public Guid TabId { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }

	public string Group { get; set; }

	public int Skip { get; set; }

	public int Count { get; set; }
}
