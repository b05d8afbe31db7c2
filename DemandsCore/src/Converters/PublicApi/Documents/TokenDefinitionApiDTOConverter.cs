/*
 * Declares the token definition converter with the base API mapping alone and no custom members.
 */
using Demands.DTO.Search;
using Demands.Core.Model.Search;

namespace Demands.Core.Converters.PublicApi.Documents;

public class TokenDefinitionApiDTOConverter : AutomapperApiDTOConverter<TokenDefinition, TokenDefinitionApiDTO>
{
}
