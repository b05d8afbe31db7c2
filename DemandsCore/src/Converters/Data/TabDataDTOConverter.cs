/*
 * Maps search tabs to and from their DTO. The DTO stores the sort token definition only by its
 * name, and the TokenDefinitionProvider service resolves that name back to a definition object. An
 * incoming tab with no sort direction gets a default.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.Data
{
	public class TabDataDTOConverter : AutomapperDataDTOConverter<Tab, TabDataDTO>
	{
        /// <summary>
        /// The provider is fetched from the service locator on each access instead of being held in
        /// a field.
        /// </summary>
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<TabDataDTO, Tab> config) 
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.SortTokenDefinition, x => x.MapFrom(GetSortTokenDefinition));
			// The DTO's direction is nullable; a DTO with SortDirection null yields a tab sorted
			// Ascending.
			config.ForMember(x => x.SortDirection, x => x.MapFrom((t, _) => t.SortDirection ?? SortDirection.Ascending));
		}

		protected override void ConfigureToDTO(IMappingExpression<Tab, TabDataDTO> config)
		{
            base.ConfigureToDTO(config);

			// A tab without a sort definition maps to a null name.
			config.ForMember(x => x.SortTokenDefinition, x => x.MapFrom((t, _) => t.SortTokenDefinition?.Name));
		}

        private TokenDefinition GetSortTokenDefinition(TabDataDTO dto, Tab a)
        {
            // A null name short-circuits to null and is never passed to Get.
            return dto.SortTokenDefinition == null ? null : TokenDefinitions.Get(dto.SortTokenDefinition);
		}
	}
}
