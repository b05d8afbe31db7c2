/*
 * Replaces the name and token set of an existing saved search query that belongs to the current
 * user. It then validates the result, persists it and refreshes the cache entry.
 */
using System;
using System.Linq;

using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Core.Data.API;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.CommandHandlers.SearchQueries;

public class UpdateSearchQueryCommandViewHandler : CommandHandler<UpdateSearchQueryCommandViewDTO> {

    private readonly SearchQueryCache _searchQueryCache;
    private readonly SearchQueryService _searchQueryService;

    protected override object Execute(UpdateSearchQueryCommandViewDTO request) {
        var searchQuery = _searchQueryService.GetUserQuery(request.SearchQueryId);

        // Unlike removal, updating a query that cannot be found for this user is an error.
        if (searchQuery == null) {
            throw new InvalidOperationException();
        }

        searchQuery.Name = request.Name;
        searchQuery.Tokens = request.Tokens.Select(x => new Token(x.Name, x.Value)).ToHashSet();

        // The entity is changed in place before validation, so a rejected update throws before
        // storage or the cache is written.
        _searchQueryService.Validate(searchQuery);
        SearchQueryStorage.Update(searchQuery);

        _searchQueryCache.AddOrUpdate(searchQuery);

        return null;
    }

    public UpdateSearchQueryCommandViewHandler(
        SearchQueryCache searchQueryCache,
        SearchQueryService searchQueryService
    ) {
        _searchQueryCache = searchQueryCache;
        _searchQueryService = searchQueryService;
    }

}
