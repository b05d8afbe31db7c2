/*
 * Prepares a section for the editor by splitting both saved search queries and token definitions
 * into the section's suggested ones and the rest that are still available to add. The section
 * comes from the sections cached for the current user's aggregated profile. Search queries come
 * from the query cache of the main profile's real employee. If the section suggests no token
 * definitions, the provider's defaults are used instead, and the list of all definitions excludes
 * whichever set was chosen.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Search;
using System.Collections.Generic;
using System.Threading;
using Demands.Core.Model.Search;
using Demands.Application.View.DTO;
using Demands.Services.Extensions;

namespace Demands.Application.View.QueryHandlers.Sections
{
    public class GetSectionForEditQueryViewHandler : QueryHandler<GetSectionForEditQueryViewDTO>
    {
        IUserService userService { get; set; }

        SectionCache sectionCache { get; set; }

        TokenDefinitionProvider tokenDefinitionProvider { get; set; }

        SearchQueryCache searchQueryCache { get; set; }

        public GetSectionForEditQueryViewHandler(IUserService userService, SectionCache sectionCache, TokenDefinitionProvider tokenDefinitionProvider, SearchQueryCache searchQueryCache)
        {
            this.userService = userService;
            this.sectionCache = sectionCache;
            this.tokenDefinitionProvider = tokenDefinitionProvider;
            this.searchQueryCache = searchQueryCache;
        }

        public override async Task<object> ExecuteAsync(GetSectionForEditQueryViewDTO request, CancellationToken ct)
        {
            var sections = await sectionCache.Get(userService.User.AggregatedProfile, ct);
            // Single throws unless exactly one visible section has the requested id.
            var section = sections.Single(x => x.Id == request.SectionId);

            // When this falls back to the defaults, the editor shows them as suggested even though
            // the section itself stores none.
            IReadOnlyCollection<TokenDefinition> suggestDefintions = section.SuggestedTokenDefinitions.Any() ?
                section.SuggestedTokenDefinitions : tokenDefinitionProvider.DefaultSuggestDefinitions();

            var dto = new SectionEditViewDTO()
            {
                Id = section.Id,
                Name = section.Name,
                SuggestedSearchQueries = section.SuggestedSearchQueries.Select(x => x.ToViewDTO()).ToList(),
                AllSearchQueries = searchQueryCache.Get(userService.User.AggregatedProfile.MainProfile.RealEmployee).ExceptBy(section.SuggestedSearchQueries, x => x.Id).Select(x => x.ToViewDTO()).ToList(),
                SuggestedTokenDefinitions = suggestDefintions.Select(x => x.ToViewDTO()).ToList(),
                AllTokenDefinitions = tokenDefinitionProvider.AllSuggestDefinitions().Except(suggestDefintions).Select(x => x.ToViewDTO()).ToList(),
            };

            return dto;
        }
    }
}
