/*
 * Gives the current user's saved search queries and checks a query before it is kept. The queries
 * come from SearchQueryCache, keyed by the real employee of the user's main profile. Validate
 * requires a name, at least one token, and a definition on every token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Search;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Services;

public class SearchQueryService : BaseService
{
    private readonly SearchQueryCache _searchQueryCache;

    public SearchQueryService(SearchQueryCache searchQueryCache)
    {
        _searchQueryCache = searchQueryCache;
    }

    public SearchQuery GetUserQuery(Guid id)
    {
        // SingleOrDefault returns null when no saved query has this id, and throws if two share
        // it.
        return GetUserQueries().SingleOrDefault(x => x.Id == id);
    }

    public List<SearchQuery> GetUserQueries()
    {
        return _searchQueryCache.Get(User.AggregatedProfile.MainProfile.RealEmployee).ToList();
    }

    public void Validate(SearchQuery searchQuery)
    {
        if (searchQuery.Name.IsNullOrWhiteSpace())
        {
            throw new ValidationException("Введите название");
        }

        if (searchQuery.Tokens.IsEmpty())
        {
            throw new ValidationException("Выберите фильтры");
        }

        foreach (var token in searchQuery.Tokens)
        {
            if (token.Definition == null)
            {
                throw new ValidationException();
            }
        }
    }
}
