/*
 * Configures AutoMapper conversion between Section and its data DTO. On the way out, object
 * references collapse to ids or names. On the way in, each is resolved again from its own source.
 * The employee comes from Organization, suggested queries from the employee's cached queries, and
 * token definitions from the token definition provider. Counter tabs are picked from the section's
 * own tabs after the rest of the mapping has run.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Data.DTO.Search;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.Data
{
    public class SectionDataDTOConverter : AutomapperDataDTOConverter<Section, SectionDataDTO>
    {
        #region ---Context---
        /// <summary>
        /// Both services are fetched from the Service locator on each access rather than kept in a
        /// field.
        /// </summary>
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();
        private static SearchQueryCache SearchQueryCache => Service<SearchQueryCache>.GetInstance();
        #endregion

        #region ---Base class overrides---

        protected override void ConfigureToDTO(IMappingExpression<Section, SectionDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Token definitions are identified by Name, not Id, and GetSuggestedTokenDefinitions
            // looks them up again by that name.
            config
                .ForMember(x => x.EmployeeId, x => x.MapFrom((s, _) => s.Employee.Id))
                .ForMember(x => x.PrimaryCounterTabsIds, x => x.MapFrom((s, _) => s.PrimaryCounterTabs.Select(t => t.Id)))
                .ForMember(x => x.SecondaryCounterTabsIds, x => x.MapFrom((s, _) => s.SecondaryCounterTabs.Select(t => t.Id)))
                .ForMember(x => x.SuggestedSearchQueriesIds, x => x.MapFrom((s, _) => s.SuggestedSearchQueries.Select(q => q.Id)))
                .ForMember(x => x.SuggestedTokenDefinitions, x => x.MapFrom((s, _) => s.SuggestedTokenDefinitions.Select(d => d.Name)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<SectionDataDTO, Section> config)
        {
            // Counter tabs are ignored here and set in AfterMap instead, which runs after member
            // mapping so they can be chosen from the mapped section's Tabs.
            config
                .ForMember(x => x.Employee, x => x.MapFrom((s, _) => Organization.ToEmployee (s.EmployeeId)))
                .ForMember(x => x.PrimaryCounterTabs, x => x.Ignore())
                .ForMember(x => x.SecondaryCounterTabs, x => x.Ignore())
                .ForMember(x => x.SuggestedSearchQueries, x => x.MapFrom(GetSuggestedSearchQueries))
                .ForMember(x => x.SuggestedTokenDefinitions, x => x.MapFrom(GetSuggestedTokenDefinitions))
                .AfterMap(SetCountersTabs);
        }

        #endregion

        #region ---Private methods---

        private void SetCountersTabs(SectionDataDTO dto, Section section)
        {
            // The result follows section.Tabs order, not id order, and ids with no matching tab
            // are dropped. For example, Tabs [1,2,3] with ids [3,1] gives [1,3].
            section.PrimaryCounterTabs = section.Tabs.Where(x => dto.PrimaryCounterTabsIds.Contains(x.Id)).ToList();
            section.SecondaryCounterTabs = section.Tabs.Where(x => dto.SecondaryCounterTabsIds.Contains(x.Id)).ToList();
        }

        private List<SearchQuery> GetSuggestedSearchQueries(SectionDataDTO dataDTO, Section a)
        {
            // Only queries cached for this section's employee are candidates, so a suggested id
            // outside that set is not restored.
            var queries = SearchQueryCache.Get(dataDTO.EmployeeId);
            return queries.Where(x => dataDTO.SuggestedSearchQueriesIds.Contains(x.Id)).ToList();
        }

        private List<TokenDefinition> GetSuggestedTokenDefinitions(SectionDataDTO dataDTO, Section a)
        {
            // Select keeps one entry per name in the same order, duplicates included.
            return dataDTO.SuggestedTokenDefinitions.Select(x => TokenDefinitions.Get (x)).ToList();
        }

        #endregion
    }
}
