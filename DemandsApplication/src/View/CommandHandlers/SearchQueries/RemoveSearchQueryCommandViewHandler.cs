/*
 * Deletes one of the current user's saved search queries, first from storage and then from the
 * cache. The query is looked up through the search query service by the id in the request.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Core.Data.API;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.SearchQueries;

public class RemoveSearchQueryCommandViewHandler : CommandHandler<RemoveSearchQueryCommandViewDTO> {

    private readonly SearchQueryCache _searchQueryCache;
    private readonly SearchQueryService _searchQueryService;

    protected override object Execute(RemoveSearchQueryCommandViewDTO request) {
        var searchQuery = _searchQueryService.GetUserQuery(request.SearchQueryId);

        // An id that matches no query for this user is ignored rather than reported, so repeating
        // the removal causes no error.
        if (searchQuery == null) {
            return null;
        }

        SearchQueryStorage.Delete(searchQuery);
        _searchQueryCache.Remove(searchQuery);

        return null;
    }

    public RemoveSearchQueryCommandViewHandler(
        SearchQueryCache searchQueryCache,
        SearchQueryService searchQueryService
    ) {
        _searchQueryCache = searchQueryCache;
        _searchQueryService = searchQueryService;
    }

}
