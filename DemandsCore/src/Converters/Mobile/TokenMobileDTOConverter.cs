/*
 * Maps tokens to mobile DTOs by base conventions and builds tokens from DTOs by hand, calling the
 * Token constructor with a definition looked up by name.
 */
using AutoMapper;
using Demands.Core.Model.Search;
using Demands.Mobile.DTO.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.Mobile
{
    public class TokenMobileDTOConverter : AutomapperMobileDTOConverter<Token, TokenMobileDTO>
    {
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<TokenMobileDTO, Token> config)
        {
            base.ConfigureFromDTO(config);

            config.ConvertUsing(FromDTO);
        }

        private Token FromDTO(TokenMobileDTO dto, Token _)
        {
            return new Token(
                long.Parse(dto.Id),
                TokenDefinitions.Get(dto.Definition.Name),
                dto.IsNegative,
                dto.Text);
        }
    }
}
