/*
 * Suggests search tokens that match a typed term. Suggestions are limited to the current user's
 * holders and to the token definitions meant for view search. Tokens the user has already selected
 * are passed along as restrictions, and the matches come back as view DTOs.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
    public class SearchTokensQueryViewHandler : QueryHandler<SearchTokensQueryViewDTO> {
        private IUserService userService;
        private DocumentSearchService searchService;
        private TokenDefinitionProvider tokenDefinitionProvider;

        public SearchTokensQueryViewHandler(IUserService userService, DocumentSearchService searchService, TokenDefinitionProvider tokenDefinitionProvider) {
            this.userService = userService;
            this.searchService = searchService;
            this.tokenDefinitionProvider = tokenDefinitionProvider;
        }

        public async override Task<object> ExecuteAsync(SearchTokensQueryViewDTO request, CancellationToken ct) {
            // Each selected token is converted with ToResultToken, the same conversion the task
            // search applies to its request tokens.
            var restrictionsTokens = request.SelectedTokens
                .Select(x => x.ToResultToken())
                .ToArray();

            var values = await searchService.SearchTokens(
                userService.GetHolders(),
                request.Term,
                tokenDefinitionProvider.ViewSearchDefinitions(),
                restrictionsTokens,
                ct);

            // ToList materializes the results, so the response holds a finished list rather than a
            // deferred query.
            return values.Select(x => x.ToViewDTO()).ToList();
        }
    }
}
