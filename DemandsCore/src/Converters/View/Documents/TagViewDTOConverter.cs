/*
 * Maps tags to view DTOs in one direction only, adding an edit permission and a search token built
 * from the tag text.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Core.Converters.View.Documents;

public class TagViewDTOConverter : AutomapperViewDTOConverter<Tag, TagViewDTO>
{
	private static ITokenFactory TokenFactory => Service<ITokenFactory>.GetInstance();
	private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

	protected override bool OnlyConvertToDTO => true;
	
	protected override void ConfigureToDTO(AutoMapper.IMappingExpression<Tag, TagViewDTO> config)
	{
		base.ConfigureToDTO(config);
		config.ForMember(x => x.CanEdit, x => x.MapFrom(CanEdit))
			.ForMember(x => x.Token, x => x.MapFrom(GetToken));
	}
	
	/// <summary>
	/// A tag is editable only when a profile holds it and that holder id is among the current
	/// user's holders. A tag with no holder id, or with another holder type, is never editable.
	/// </summary>
	public bool CanEdit(Tag tag, TagViewDTO a)
	{
		return tag.HolderType == HolderType.Profile && tag.HolderId != null
		                                            && UserService.GetHolders().Contains(tag.HolderId.Value);
	}

	public Token GetToken(Tag tag, TagViewDTO a)
	{
		// The tag text serves as both the value and the display text of a token with the tag
		// definition.
		return TokenFactory.Create(TokenDefinitions.Tag, tag.Text, false, tag.Text);
	}
}
