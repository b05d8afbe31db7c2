/*
 * A tag's token together with whether the user may edit it.
 */
namespace Demands.Application.View.DTO.Search;

public class TagViewDTO : ViewDTO
{
	public bool CanEdit { get; set; }

	public TokenViewDTO Token { get; set; }
}
