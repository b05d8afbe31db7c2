/*
 * Loads one saved search query of the user by id and returns its view DTO, or null when the
 * service finds none.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Search;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers.SearchQueries
{
    public class GetSearchQueryQueryViewHandler : QueryHandler<GetSearchQueryQueryViewDTO> {
        private readonly SearchQueryService _searchQueryService;

        protected override object Execute(GetSearchQueryQueryViewDTO request) {
            var searchQueryViewDTO = _searchQueryService.GetUserQuery(request.SearchQueryId);
            // A missing query is passed through as null rather than thrown, so callers must handle
            // null.
            return searchQueryViewDTO != null ? searchQueryViewDTO.ToViewDTO() : null;
        }

        public GetSearchQueryQueryViewHandler(SearchQueryService searchQueryService) {
            _searchQueryService = searchQueryService;
        }
    }
}
