/*
 * Builds a new saved search query from the request, owned by the current user's real employee and
 * stamped with the current system time. It validates the query, then writes it to storage and to
 * the search query cache. The query id is taken from the request rather than generated here.
 */
using System.Linq;

using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.SearchQueries;

public class CreateSearchQueryCommandViewHandler : CommandHandler<CreateSearchQueryCommandViewDTO> {

    private readonly IUserService _userService;
    private readonly SearchQueryCache _searchQueryCache;
    private readonly SearchQueryService _searchQueryService;

    protected override object Execute(CreateSearchQueryCommandViewDTO request) {
        var searchQuery = new SearchQuery {
            Id = request.SearchQueryId,
            Name = request.Name,
            Tokens = request.Tokens.Select(x => new Token(x.Name, x.Value)).ToHashSet(),
            CreateTime = SystemTime.Now,
            Employee = _userService.User.AggregatedProfile.MainProfile.RealEmployee
        };
        // Validation runs before any write, so a query it rejects reaches neither storage nor the
        // cache.
        _searchQueryService.Validate(searchQuery);
        SearchQueryStorage.Create(searchQuery);
        _searchQueryCache.AddOrUpdate(searchQuery);

        return null;
    }

    public CreateSearchQueryCommandViewHandler(
        IUserService userService,
        SearchQueryCache searchQueryCache,
        SearchQueryService searchQueryService
    ) {
        _userService = userService;
        _searchQueryCache = searchQueryCache;
        _searchQueryService = searchQueryService;
    }

}
