/*
 * Token definitions map to and from their view DTOs using only the inherited AutoMapper
 * configuration.
 */
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;

namespace Demands.Core.Converters.View.Documents;

public class TokenDefinitionViewDTOConverter : AutomapperViewDTOConverter<TokenDefinition, TokenDefinitionViewDTO>
{
}
