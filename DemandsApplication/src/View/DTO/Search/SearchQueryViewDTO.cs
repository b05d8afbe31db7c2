/*
 * A named list of tokens. Id is a nullable Guid, so it may be absent.
 */
namespace Demands.Application.View.DTO.Search;

public class SearchQueryViewDTO : ViewDTO
{
	public Guid? Id { get; set; }

	public string Name { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }
}
