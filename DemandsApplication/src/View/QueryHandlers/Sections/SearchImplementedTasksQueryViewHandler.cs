/*
 * Returns verified tasks from the documents found by a tab's search. The search options are built
 * the same way as for the document search, but GetWithTasks is called instead. The tasks of all
 * returned items are then flattened into one list, filtered and sorted.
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

public class SearchImplementedTasksQueryViewHandler : QueryHandler<SearchImplementedTasksQueryViewDTO>
{
    private SectionCache _sectionCache;
    private IUserService _userService;
    private DocumentSearchService _searchService;

    public SearchImplementedTasksQueryViewHandler(SectionCache sectionCache, IUserService userService, DocumentSearchService searchService)
    {
        _sectionCache = sectionCache;
        _userService = userService;
        _searchService = searchService;
    }

    public override async Task<object> ExecuteAsync(SearchImplementedTasksQueryViewDTO request, CancellationToken ct)
    {
        var tab = (await _sectionCache.Get(_userService.User.AggregatedProfile, ct)).SelectMany(x => x.Tabs).Single(x => x.Id == request.TabId);
        // Nulls are removed before conversion. Union keeps request tokens ahead of the tab's
        // tokens and drops duplicates.
        var tokens = request.Tokens.Where(x => x != null).Select(x => x.ToToken()).Union(tab.Tokens).ToArray();
        var options = new SearchOptions(_userService.GetHolders(), tokens, tab.SortTokenDefinition, tab.SortDirection, tab.SortField, request.Skip, request.Count);

        // Filtering by IsVerified and sorting newest TaskImplementedTime first happen after the
        // search returns. The order therefore holds only within this call's results, not across
        // pages requested with different Skip values.
        return (await _searchService.GetWithTasks(options, ct)).SelectMany(x => x.Tasks).Where(x => x.IsVerified()).OrderByDescending(x => x.TaskImplementedTime).Select(x => x.ToViewDTO()).ToList();
    }
}
