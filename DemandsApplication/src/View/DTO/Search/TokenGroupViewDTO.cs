/*
 * Tokens of one definition. TokenGroup.ToViewDTO takes GroupName from the definition's
 * DisplayName, else from its Name.
 */
namespace Demands.Application.View.DTO.Search;

public class TokenGroupViewDTO : ViewDTO
{
	public string GroupName { get; set; }

	public TokenDefinitionViewDTO Definition { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }

	public List<TokenViewDTO> Values { get; set; }
}
