/*
 * Declares the TokenDefinition-to-mobile-DTO mapping using only the base converter's default
 * configuration.
 */
using Demands.Core.Model.Search;
using Demands.Mobile.DTO.Search;

namespace Demands.Core.Converters.Mobile
{
    public class TokenDefinitionMobileDTOConverter: AutomapperMobileDTOConverter<TokenDefinition, TokenDefinitionMobileDTO>
    {
    }
}
