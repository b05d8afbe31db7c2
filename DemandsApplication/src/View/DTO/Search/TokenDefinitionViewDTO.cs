/*
 * Name is what TokenViewDTO.Name falls back to when no name was set, and DisplayName is the text
 * shown.
 */
namespace Demands.Application.View.DTO.Search;

public class TokenDefinitionViewDTO : ViewDTO
{
	public string Name { get; set; }

	public string DisplayName { get; set; }
}
