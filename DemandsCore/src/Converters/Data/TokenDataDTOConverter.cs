/*
 * Builds Token model objects from their DTOs with a single custom conversion, and looks up the
 * definition name through the token definition provider. The outgoing direction keeps only the
 * base configuration.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.Data
{
	public class TokenDataDTOConverter : AutomapperDataDTOConverter<Token, TokenDataDTO>
	{
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<TokenDataDTO, Token> config)
        {
            base.ConfigureFromDTO(config);

            // ConvertUsing replaces member-by-member mapping, so any per-member rules are bypassed
            // for this direction.
            config.ConvertUsing(FromDTO);
        }

        private Token FromDTO(TokenDataDTO dto, Token a)
        {
            return new Token(dto.Id, definition: TokenDefinitions.Get(dto.Definition), isNegative: dto.IsNegative, text: dto.Text);
        }
	}
}
