/*
 * Maps search tokens both ways. Toward the API DTO, the base mapping applies with Identity and
 * Value left unmapped. From the DTO, a custom converter builds a new Token from the id, negation
 * flag and text, and looks up the definition by name through the token definition provider.
 */
using AutoMapper;
using Demands.Application.Api;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Search;
using Demands.DTO.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.PublicApi.Documents;

public class TokenApiDTOConverter : AutomapperApiDTOConverter<Token, TokenApiDTO>
{
	private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<Token, TokenApiDTO> config)
	{
		base.ConfigureToDTO(config);
		config
			.ForMember(x => x.Identity, x => x.Ignore())
			.ForMember(x => x.Value, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<TokenApiDTO, Token> config)
	{
		base.ConfigureFromDTO(config);
		config
			.ConvertUsing(FromDTO);
	}

	/// <summary>
	/// Only Definition.Name is read from the DTO's definition, and the definition object itself
	/// comes from the provider.
	/// </summary>
	private Token FromDTO(TokenApiDTO dto, Token a)
	{
		return new Token(dto.Id,
		                 TokenDefinitions.Get(dto.Definition.Name),
		                 dto.IsNegative,
		                 dto.Text);
	}
}
