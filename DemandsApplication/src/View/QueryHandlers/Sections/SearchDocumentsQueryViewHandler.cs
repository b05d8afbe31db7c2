/*
 * Runs a paged document search for a tab. The request's tokens are merged with the tab's tokens
 * and passed to DocumentSearchService inside SearchOptions, together with the user's holders and
 * the tab's sort settings. Each result is mapped to a view DTO.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Search;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using App = Demands.Application.View;

namespace Demands.Application.View.QueryHandlers.Sections;

public class SearchDocumentsQueryViewHandler : QueryHandler<SearchDocumentsQueryViewDTO>
{
    private SectionCache _sectionCache;
    private IUserService _userService;
    private DocumentSearchService _searchService;

    public SearchDocumentsQueryViewHandler(SectionCache sectionCache, IUserService userService, DocumentSearchService searchService)
    {
        _sectionCache = sectionCache;
        _userService = userService;
        _searchService = searchService;
    }

    public override async Task<object> ExecuteAsync(SearchDocumentsQueryViewDTO request, CancellationToken ct)
    {
        var tab = (await _sectionCache.Get(_userService.User.AggregatedProfile, ct)).SelectMany(x => x.Tabs).Single(x => x.Id == request.TabId);
        // Null entries are dropped before ToToken, so conversion never sees null.
        var requestTokens = request.Tokens.Where(x => x != null).Select(x => x.ToToken()).ToArray();
        // Union puts request tokens first and keeps a token equal to a tab token only once.
        var tokens = requestTokens.Union(tab.Tokens).ToArray();
        // Skip and Count come from the request for paging, but every sort setting comes from the
        // tab, so the request cannot change the order.
        var options = new SearchOptions(_userService.GetHolders(), tokens, tab.SortTokenDefinition, tab.SortDirection, tab.SortField, request.Skip, request.Count);

        return (await _searchService.Search(options, ct)).Select(x => x.ToViewDTO()).ToList();
    }
}
