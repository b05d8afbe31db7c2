/*
 * Maps tags to mobile DTOs in one direction only, adding an edit flag and a search token to the
 * conventional mapping. Both helper services are fetched from the service locator on every
 * property access.
 */
using AutoMapper;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Search;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Core.Converters.Mobile
{
    public class TagMobileDTOConverter : AutomapperMobileDTOConverter<Tag, TagMobileDTO>
    {
        protected override bool OnlyConvertToDTO => true;
        private static ITokenFactory TokenFactory => Service<ITokenFactory>.GetInstance();
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Tag, TagMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.CanEdit, x => x.MapFrom(CanEdit))
                .ForMember(x => x.Token, x => x.MapFrom(GetToken));
        }
        /// <summary>
        /// Editable only for Person-held tags with a HolderId that UserService.GetHolders contains;
        /// any other holder type or a missing id gives false.
        /// </summary>
        public bool CanEdit(Tag tag, TagMobileDTO _)
        {
            if (tag.HolderType == HolderType.Person)
            {
                if (tag.HolderId.HasValue)
                {
                    return UserService.GetHolders().Contains(tag.HolderId.Value);
                }
            }

            return false;
        }
        public Demands.Core.Model.Search.Token GetToken(Tag tag, TagMobileDTO _)
        {
            // Creates the token through the factory with the provider's Tag definition, passing
            // the tag text in two argument positions.
            return TokenFactory.Create(TokenDefinitions.Tag, tag.Text, false, tag.Text);
        }
    }
}
