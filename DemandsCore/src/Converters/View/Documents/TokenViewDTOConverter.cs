/*
 * Tokens map to view DTOs by default and are rebuilt from DTOs through a custom converter.
 */
using AutoMapper;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.View.Documents;

public class TokenViewDTOConverter : AutomapperViewDTOConverter<Token, TokenViewDTO>
{
    private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

    protected override void ConfigureFromDTO(IMappingExpression<TokenViewDTO, Token> config)
    {
        base.ConfigureFromDTO(config);

        config.ConvertUsing(FromDTO);
    }

    private Token FromDTO(TokenViewDTO dto, Token token)
    {
        // long.Parse throws on a non-numeric Id, and the definition is looked up by name through
        // the provider rather than mapped from the DTO's fields.
        return new Token(long.Parse(dto.Id), TokenDefinitions.Get(dto.Definition.Name), dto.IsNegative, dto.Text);
    }
}
